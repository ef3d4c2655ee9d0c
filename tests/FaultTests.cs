/*
 * Exercises the syscapi compiler end to end through the Support helpers: Write builds a
 * capabilities file from attribute definitions and module markup and returns its path, Parse loads
 * that file into a ConfigMain, and BuildConstraints or Build compiles its rules. Fatal runs an
 * action and returns the message of the fault it raises, so each fault case compares the exact
 * text. Faults are grouped by the stage that raises them: parsing, building constraints, or module
 * and tray queries. The compiled rules are read back from the output lines that start with
 * "contradiction".
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Ixvera.Ctlrsvc.syscapi;
using Attribute = Ixvera.Ctlrsvc.syscapi.Attribute;
using Xunit;
using static Support;

public class FaultTests
{
    /// <summary>
    /// Opens an engine module that holds one rule named r with label l. The label appears in every
    /// contradiction line, and warnings name the rule as engine.(r). A test appends its predicates
    /// and then closes with End.
    /// </summary>
    const string Rule = "<Module name=\"engine\" moduletype=\"ENGINE\" order=\"1\"><Rules><Rule name=\"r\" label=\"l\">";
    const string End = "</Rule></Rules></Module>";

    [Fact]
    public void StartReportsAFaultInTheFileWithoutAStackTrace()
    {
        int status = 0;
        // With one STACKER module and no ENGINE module, the fault is raised while the file is
        // parsed. Main catches it, writes only its message and returns 1, so no captured line
        // contains a stack frame's " at ".
        var run = Capture(() => status = Program.Main(new[] { Write(RuleAttributes, "<Module name=\"a\" moduletype=\"STACKER\" order=\"1\"/>") }));
        Assert.Equal(1, status);
        Assert.Equal("No engine module found", run.Item2.Last());
        Assert.DoesNotContain(run.Item2, l => l.Contains(" at "));
    }

    /// <summary>
    /// The cases go from checks on the whole file (no engine, two engines), to attribute
    /// definitions (side defined again, a repeated value in "a b a"), to predicates. The predicate
    /// cases cover an unknown attribute, a symbolic or numeric kind used on the wrong attribute, an
    /// unknown operator, pink as a color value, and weight limits 20 and 400 outside the
    /// attribute's range. A finishing action's value is checked against the color attribute in the
    /// same way.
    /// </summary>
    [Theory]
    [InlineData("", "<Module name=\"a\" moduletype=\"STACKER\" order=\"1\"/>", "No engine module found")]
    [InlineData("", "<Module name=\"a\" moduletype=\"ENGINE\" order=\"1\"/><Module name=\"b\" moduletype=\"ENGINE\" order=\"2\"/>", "There are more than one engine module")]
    [InlineData("<SymbolicAttribute name=\"side\" value=\"left\"/>", Rule + End, "attribute already defined: side")]
    [InlineData("<SymbolicAttribute name=\"twice\" value=\"a b a\"/>", Rule + End, "Value already exists.")]
    [InlineData("", Rule + "<SymbolicPredicate type=\"paper\" value=\"a4\"/>" + End, "attribute does not exist: paper")]
    [InlineData("", Rule + "<SymbolicPredicate type=\"weight\" value=\"80\"/>" + End, "predicate type should be a symbolic attribute: weight")]
    [InlineData("", Rule + "<NumericPredicate type=\"color\" min=\"1\" max=\"2\"/>" + End, "predicate type should be a numeric attribute: color")]
    [InlineData("", Rule + "<Operator type=\"xor\"/>" + End, "Invalid Operator, must be [and/or/not/implies]: xor")]
    [InlineData("", Rule + "<Operator type=\"or\"><SymbolicPredicate type=\"color\" value=\"red pink\"/></Operator>" + End, "Invalid value for attribute : color : pink")]
    [InlineData("", Rule + "<NumericPredicate type=\"weight\" min=\"20\" max=\"100\"/>" + End, "Invalid minimum value (below lowerbound)")]
    [InlineData("", Rule + "<NumericPredicate type=\"weight\" min=\"100\" max=\"400\"/>" + End, "Invalid maximum value (above upperbound)")]
    [InlineData("", "<Module name=\"engine\" moduletype=\"ENGINE\" order=\"1\"><FinishingActions><FinishingAction type=\"color\" value=\"pink\"/></FinishingActions></Module>", "Invalid value for attribute : color : pink")]
    public void ParseFileStopsOnAFaultInTheFile(string attribute, string modules, string message)
    {
        // The extra definition is appended after RuleAttributes, so a clash with an existing
        // attribute is found while the attributes are read.
        string path = Write(RuleAttributes + attribute, modules);
        // The whole message must match. The exclusive open after it throws if ParseFile still
        // holds the file after stopping on the fault.
        Assert.Equal(message, Fatal(() => Parse(path)));
        // the file is closed again: nothing else holds it
        File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
    }

    /// <summary>
    /// Each expected line is one clause of the rule in conjunctive normal form, negated. For
    /// example, or(and(red, one), blue) becomes (red or blue) and (one or blue), which gives
    /// color=[green] and color=[red green] side=[two]. A clause that covers every color (red,
    /// green, blue) gives no line. A clause implied by another, such as red or one beside red blue
    /// or one, is dropped.
    /// </summary>
    [Theory]
    [InlineData("<Operator type=\"not\"><Operator type=\"and\"><SymbolicPredicate type=\"color\" value=\"red\"/><SymbolicPredicate type=\"side\" value=\"one\"/></Operator></Operator>",
        "color=[red] side=[one]")]
    [InlineData("<Operator type=\"not\"><Operator type=\"or\"><Operator type=\"and\"><SymbolicPredicate type=\"color\" value=\"red\"/><SymbolicPredicate type=\"side\" value=\"one\"/></Operator><SymbolicPredicate type=\"color\" value=\"blue\"/></Operator></Operator>",
        "color=[red] side=[one]|color=[blue]")]
    [InlineData("<Operator type=\"not\"><Operator type=\"not\"><SymbolicPredicate type=\"color\" value=\"red green\"/></Operator></Operator>",
        "color=[blue]")]
    [InlineData("<Operator type=\"or\"><Operator type=\"and\"><SymbolicPredicate type=\"color\" value=\"red\"/><SymbolicPredicate type=\"side\" value=\"one\"/></Operator><SymbolicPredicate type=\"color\" value=\"blue\"/></Operator>",
        "color=[green]|color=[red green] side=[two]")]
    [InlineData("<Operator type=\"or\"><SymbolicPredicate type=\"color\" value=\"red\"/><SymbolicPredicate type=\"side\" value=\"one\"/></Operator><Operator type=\"or\"><SymbolicPredicate type=\"color\" value=\"red blue\"/><SymbolicPredicate type=\"side\" value=\"one\"/></Operator>",
        "color=[green blue] side=[two]")]
    [InlineData("<Operator type=\"or\"><SymbolicPredicate type=\"color\" value=\"red green blue\"/><SymbolicPredicate type=\"side\" value=\"one\"/></Operator><Operator type=\"or\"><SymbolicPredicate type=\"color\" value=\"red\"/><SymbolicPredicate type=\"side\" value=\"two\"/></Operator>",
        "color=[green blue] side=[one]")]
    [InlineData("<Operator type=\"or\"><SymbolicPredicate type=\"color\" value=\"red green blue\"/></Operator>",
        "")]
    [InlineData("<Operator type=\"implies\"><NumericPredicate type=\"weight\" min=\"100\" max=\"200\"/><SymbolicPredicate type=\"side\" value=\"one\"/></Operator><NumericPredicate type=\"weight\" min=\"150\" max=\"350\"/>",
        "side=[two] weight=[100..200 -2147483648..39 351..2147483647]|weight=[40..149 -2147483648..39 351..2147483647]")]
    [InlineData("<NumericPredicate type=\"weight\" min=\"40\" max=\"350\"/>",
        "weight=[-2147483648..39 351..2147483647]")]
    public void RulesCompileToConjunctiveNormalForm(string rule, string contradictions)
    {
        // Weight's limits are 40 and 350, and a numeric complement also lists the ranges beyond
        // them, so weight 40 to 350 gives only -2147483648..39 and 351..2147483647. The Replace
        // removes the prefix for a Sat contradiction labelled l. No contradiction at all gives an
        // empty string.
        var lines = Build(Parse(Write(RuleAttributes, Rule + rule + End)), false, true);
        Assert.Equal(contradictions, string.Join("|", lines.Where(l => l.StartsWith("contradiction")).Select(l => l.Replace("contradiction Sat \"l\": ", ""))));
    }

    [Fact]
    public void AClauseOfOneEmptyPredicateWarnsOfAnAlwaysContradiction()
    {
        // Anding two different colors leaves color with no allowed value, which makes an empty
        // predicate.
        const string Empty = "<Operator type=\"and\"><SymbolicPredicate type=\"color\" value=\"red\"/><SymbolicPredicate type=\"color\" value=\"blue\"/></Operator>";
        const string Warning = "WARNING: Rule will always result in a contradiction on attribute \"color\": engine.(r)";
        // When the empty predicate stands alone in its clause, the clause can never hold, and
        // BuildConstraints warns about it, naming the attribute and engine.(r).
        ConfigMain config = Parse(Write(RuleAttributes, Rule + "<Operator type=\"or\">" + Empty + "</Operator>" + End));
        Assert.Contains(Warning, Capture(() => config.BuildConstraints(false, true)).Item2);
        // beside another predicate in its clause, the empty one is no contradiction
        config = Parse(Write(RuleAttributes, Rule + "<SymbolicPredicate type=\"side\" value=\"one\"/><Operator type=\"or\">" + Empty
            + "<NumericPredicate type=\"weight\" min=\"100\" max=\"200\"/></Operator>" + End));
        Assert.DoesNotContain(Warning, Capture(() => config.BuildConstraints(false, true)).Item2);
    }

    [Fact]
    public async Task ARangeStartingInsideAnAttributeRangeSplitsToThatAttributeRange()
    {
        // The attribute has limits 40 to 350 and one range 100 to 200. The predicate's range 150
        // to 250 starts inside that range and ends past it.
        var weight = new Attribute("weight", AttributeType.Numeric) { mMin = 40, mMax = 350 };
        weight.AddRange(100, 200);
        Predicate predicate = weight.CreatePredicate();
        predicate.AddRange(System.Tuple.Create(150, 250));
        // The split runs on a task that races a 10-second delay, so a split that never ends fails
        // the test instead of stalling the run. The assertion then expects the predicate to hold
        // exactly the attribute range 100:200.
        Task split = Task.Run(predicate.SplitToAttributeBounds);
        Assert.Same(split, await Task.WhenAny(split, Task.Delay(10000)));
        Assert.Equal("weight.[100:200]", predicate.ToString());
    }

    /// <summary>
    /// Each of these files parses, and the fault appears only when constraints are built. The cases
    /// are two modules at order 2, a module sharing the engine's order, implies with one argument,
    /// not with two, and no attribute for output trays.
    /// </summary>
    [Theory]
    [InlineData(TrayAttributes, "<Module name=\"engine\" moduletype=\"ENGINE\" order=\"1\"/><Module name=\"b\" moduletype=\"STACKER\" order=\"2\"/><Module name=\"c\" moduletype=\"STACKER\" order=\"2\"/>",
        "There are two different modules with the same order (2) : b and c")]
    [InlineData("<SymbolicAttribute name=\"input_location\" value=\"in1\"/>", "<Module name=\"engine\" moduletype=\"ENGINE\" order=\"1\"/><Module name=\"b\" moduletype=\"STACKER\" order=\"1\"/>",
        "Unexpected error determining the relative position of a module")]
    [InlineData(RuleAttributes + TrayAttributes, Rule + "<Operator type=\"implies\"><SymbolicPredicate type=\"color\" value=\"red\"/></Operator>" + End,
        "An implication needs two arguments")]
    [InlineData(RuleAttributes + TrayAttributes, Rule + "<Operator type=\"not\"><SymbolicPredicate type=\"color\" value=\"red\"/><SymbolicPredicate type=\"side\" value=\"one\"/></Operator>" + End,
        "Only one predicate or one rule is allowed in combination with the \"not\" operator.")]
    [InlineData("<SymbolicAttribute name=\"input_location\" value=\"in1\"/>", "<Module name=\"engine\" moduletype=\"ENGINE\" order=\"1\"/>",
        "There is no attribute that defines the output trays")]
    public void BuildConstraintsStopsOnAFault(string attributes, string modules, string message)
    {
        ConfigMain config = Parse(Write(attributes, modules));
        Assert.Equal(message, Fatal(() => config.BuildConstraints()));
    }

    [Fact]
    public void QueriesStopOnNoneOrMoreThanOne()
    {
        // Two modules share the name s and the mri M2. The second holds two waste bins that share
        // the name w and the mri W1. No module declares an output tray.
        ConfigMain config = Parse(Write(TrayAttributes, """
            <Module name="engine" moduletype="ENGINE" mri="M1" order="1"/>
            <Module name="s" moduletype="STACKER" mri="M2" order="2"/>
            <Module name="s" moduletype="STACKER" mri="M2" order="3"><WasteBins><WasteBin name="w" mri="W1"/><WasteBin name="w" mri="W1"/></WasteBins></Module>
            """));
        Assert.Equal("No such module x", Fatal(() => config.GetModuleByName("x")));
        Assert.Equal("there are more than one modules with name s", Fatal(() => config.GetModuleByName("s")));
        // HasModule is false when the name matches twice, not only when it matches nothing.
        Assert.False(config.HasModule("s"));
        // Two modules with mri M2 give the same message as an mri that is not known at all.
        Assert.Equal("Module not known [M2]", Fatal(() => config.GetModuleByMri("M2")));
        Assert.Equal("No such module FOLDER", Fatal(() => config.GetModuleByType("FOLDER")));
        Assert.Equal("there are more than one module with type STACKER", Fatal(() => config.GetModuleByType("STACKER")));
        Assert.Equal("No such output tray top", Fatal(() => config.GetOutputTray("top")));
        Assert.Equal("No such waste binW2", Fatal(() => config.GetWasteBinByMri("W2")));
        Assert.Equal("There are more than one waste bin with mri W1", Fatal(() => config.GetWasteBinByMri("W1")));
        Assert.Equal("There are more than one waste bin with name w", Fatal(() => config.GetWasteBinByName("w")));
    }
}
