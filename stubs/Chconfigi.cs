// Stand-in for the contradiction configuration service's interface (Ixvera.IFace.Chconfigi).
// The builder keeps each call in order and, at Commit, writes the committed configuration
// to standard output, one line a call.
using System.Collections.Generic;
using System.Linq;

namespace Ixvera.IFace.Chconfigi
{
    public class Range
    {
        public int LowerBound;
        public int UpperBound;
    }

    public class Predicate
    {
        public string Name;
    }

    public class NumericPredicate : Predicate
    {
        public List<Range> IncludedValues;
    }

    public class SymbolicPredicate : Predicate
    {
        public List<string> IncludedValues;
    }

    public enum ContradictionType
    {
        Sat,
        ConfigurationIsInvalid,
        ConfigurationNotSupportedOnTarget
    }

    public interface IBuilder
    {
        void CreateSymbolicAttribute(string name, List<string> values);
        void CreateNumericAttribute(string name, Range range);
        void SetSymbolAvailability(string name, List<string> values, bool available);
        void AddContradiction(List<Predicate> predicates, ContradictionType type, string label, string description);
        void Commit();
    }

    public class ContradictionConfigurationConnector
    {
        public static ContradictionConfigurationConnector Connect()
        {
            return new ContradictionConfigurationConnector();
        }

        public IBuilder OpenBuilder()
        {
            return new ConfigurationBuilder();
        }
    }

    class ConfigurationBuilder : IBuilder
    {
        private List<string> mLines = new List<string>();

        private static string Format(Range range)
        {
            return range.LowerBound + ".." + range.UpperBound;
        }

        private static string Format(Predicate predicate)
        {
            var numeric = predicate as NumericPredicate;
            var values = numeric != null
                ? numeric.IncludedValues.Select(Format)
                : ((SymbolicPredicate)predicate).IncludedValues;
            return predicate.Name + "=[" + string.Join(" ", values) + "]";
        }

        public void CreateSymbolicAttribute(string name, List<string> values)
        {
            mLines.Add("attribute " + name + ": " + string.Join(" ", values));
        }

        public void CreateNumericAttribute(string name, Range range)
        {
            mLines.Add("attribute " + name + ": " + Format(range));
        }

        public void SetSymbolAvailability(string name, List<string> values, bool available)
        {
            mLines.Add("availability " + name + ": " + string.Join(" ", values) + (available ? " available" : " unavailable"));
        }

        public void AddContradiction(List<Predicate> predicates, ContradictionType type, string label, string description)
        {
            mLines.Add("contradiction " + type + " \"" + label + "\": " + string.Join(" ", predicates.Select(Format)));
        }

        public void Commit()
        {
            foreach (var line in mLines)
            {
                System.Console.WriteLine(line);
            }
            mLines.Clear();
        }
    }
}
