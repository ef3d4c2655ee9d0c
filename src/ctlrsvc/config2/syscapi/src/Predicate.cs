/*
 * Represents a condition on one attribute as a set: allowed values when the attribute is symbolic,
 * integer ranges when it is numeric, with each range checked against the attribute's bounds when
 * added. Every range operation relies on intPairVecContains, where a range counts as present if a
 * single stored range covers it. So adding skips covered ranges, intersecting keeps only covered
 * ones, and negation collects the attribute's own values or ranges that are not covered. Combine
 * changes the predicate in place, with And as intersection and Or as union.
 */
using Ixvera.Proglibs.Dus;
using System;
using System.Collections.Generic;
using System.Linq;
using Ixvera.IFace.Chconfigi;

namespace Ixvera.Ctlrsvc.syscapi
{
    public class Predicate : IFace.Chconfigi.Predicate
    {
        /// <summary>
        /// Its attribute type decides whether mValues or mRanges is used; Rule pairs predicates by
        /// comparing this field with ==.
        /// </summary>
        public Attribute mAttribute;
        public List<String> mValues;
        /// <summary>
        /// Inclusive (min, max) pairs. AddRange appends without merging, so overlapping or adjacent
        /// pairs can coexist.
        /// </summary>
        public List<Tuple<int, int>> mRanges;

        public Predicate(Attribute attribute)
        {
            mAttribute = attribute;
            mValues = new List<string>();
            mRanges = new List<Tuple<int, int>>();
        }

        /// <summary>
        /// Unlike the public list overload, this one checks each value with HasValue before adding
        /// it, and it skips duplicates.
        /// </summary>
        private void AddValues(string[] values)
        {
            foreach (var value in values)
            {
                Dus.Assert(mAttribute.HasValue(value), "Invalid value for attribute : " + mAttribute.mName + " : " + value);
                if (!mValues.Contains(value))
                {
                    mValues.Add(value);
                }
            }
        }

        /// <summary>
        /// Removes in place and advances i only when nothing was removed, because RemoveAt shifts
        /// the next value into slot i. Example: [a b c] intersected with [c a] leaves [a c].
        /// </summary>
        private void IntersectValues(List<String> values)
        {
            Dus.Assert(mAttribute.mAttrType == AttributeType.Symbolic, "Only symbolic predicates have values");
            for (int i = 0; i < mValues.Count; )
            {
                var value = mValues[i];
                if (!values.Contains(value))
                {
                    mValues.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// A range already covered by one stored range is skipped. Any other range goes through
        /// AddRange's bound checks. Example: [(0,9)] plus [(2,5),(10,12)] gives [(0,9),(10,12)].
        /// </summary>
        private void AddRanges(List<Tuple<int,int>> ranges)
        {
            Dus.Assert(mAttribute.mAttrType == AttributeType.Numeric, "Only numeric predicates have ranges");
            foreach (var range in ranges)
            {
                if (!intPairVecContains(mRanges, range))
                {
                    AddRange(range);
                }
            }
        }

        /// <summary>
        /// A stored range survives only if it lies wholly inside one given range; a partial overlap
        /// drops it rather than clipping it. Example: [(0,9),(10,19)] with [(0,12)] leaves [(0,9)].
        /// </summary>
        private void IntersectRanges(List<Tuple<int,int>> ranges)
        {
            Dus.Assert(mAttribute.mAttrType == AttributeType.Numeric, "Only numeric predicates have ranges");
            for (int i = 0; i < mRanges.Count; )
            {
                var range = mRanges[i];
                if (!intPairVecContains(ranges, range))
                {
                    mRanges.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// Splits a space-separated list; empty entries from repeated spaces are discarded.
        /// </summary>
        public void AddValues(string values)
        {
            var valueArray = values.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            AddValues(valueArray);
        }

        /// <summary>
        /// Skips only duplicates and does not call HasValue. CopyPredicate and Or combination reach
        /// this overload with another predicate's list.
        /// </summary>
        public void AddValues(List<string> values)
        {
            Dus.Assert(mAttribute.mAttrType == AttributeType.Symbolic, "Only symbolic predicates have values");
            foreach (var value in values)
            {
                if (!mValues.Contains(value))
                {
                    mValues.Add(value);
                }
            }
        }

        /// <summary>
        /// Preconditions: min &lt;= max, and both ends lie within the attribute's mMin..mMax.
        /// </summary>
        public void AddRange(Tuple<int,int> range)
        {
            Dus.Assert(range.Item1 <= range.Item2, "Minimum must be lower than or equal to maximum.");
            Dus.Assert(range.Item1 >= mAttribute.mMin, "Minimum lower than lower bound.");
            Dus.Assert(range.Item2 <= mAttribute.mMax, "Maximum higher than upper bound.");
            mRanges.Add(range);
        }

        /// <summary>
        /// Builds the complement over what the attribute defines. Example: attribute ranges
        /// (0,9),(10,19),(20,29) with mRanges [(0,19)] give a negation holding only (20,29). An
        /// attribute range that is only partly covered goes into the negation whole.
        /// </summary>
        public Predicate CreateNegation()
        {
            Predicate negation = new Predicate(mAttribute);
            switch (mAttribute.mAttrType)
            {
                case AttributeType.Symbolic:
                    {
                        foreach (var value in mAttribute.mValues)
                        {
                            if (!mValues.Contains(value))
                            {
                                negation.AddValues(value);
                            }
                        }

                        break;
                    }
                case AttributeType.Numeric:
                    {
                        foreach (var attrRange in mAttribute.mRanges)
                        {
                            if (!intPairVecContains(mRanges, attrRange))
                            {
                                negation.AddRange(attrRange);
                            }
                        }
                        break;
                    }
                default:
                    Dus.Fatal("Unknown attribute type");
                    break;
            }
            return negation;
        }

        public Predicate CopyPredicate()
        {
            // The fresh predicate is filled through the duplicate-skipping add methods, so the
            // bound and type assertions run again.
            var copy = mAttribute.CreatePredicate();
            switch (mAttribute.mAttrType)
            {
                case AttributeType.Symbolic:
                    copy.AddValues(mValues);
                    break;
                case AttributeType.Numeric:
                    copy.AddRanges(mRanges);
                    break;
                default:
                    Dus.Fatal("Unknown attribute type");
                    break;
            }
            return copy;
        }

        /// <summary>
        /// The source's type is not checked, and this predicate's type picks which source list is
        /// read. CombinePredicates in Rule only pairs predicates whose attributes compare equal.
        /// </summary>
        public void Combine(RuleOperator op, Predicate source)
        {
            switch (op)
            {
                case RuleOperator.And:
                    switch (mAttribute.mAttrType)
                    {
                        case AttributeType.Symbolic:
                            IntersectValues(source.mValues);
                            break;
                        case AttributeType.Numeric:
                            IntersectRanges(source.mRanges);
                            break;
                        default:
                            Dus.Fatal("Unknown attribute type");
                            break;
                    }
                    break;
                case RuleOperator.Or:
                    switch (mAttribute.mAttrType)
                    {
                        case AttributeType.Symbolic:
                            AddValues(source.mValues);
                            break;
                        case AttributeType.Numeric:
                            AddRanges(source.mRanges);
                            break;
                        default:
                            Dus.Fatal("Unknown attribute type");
                            break;
                    }
                    break;
                default:
                    Dus.Fatal("Invalid rule operator");
                    break;
            }
        }

        /// <summary>
        /// Numeric ranges count as present when one of the other predicate's ranges covers them. An
        /// empty predicate is a subset of any non-null one.
        /// </summary>
        public bool IsSubSet(Predicate predicate)
        {
            if (predicate == null)
            {
                return false;
            }

            switch (mAttribute.mAttrType)
            {
                case AttributeType.Symbolic:
                    return mValues.All(i => predicate.mValues.Contains(i));
                case AttributeType.Numeric:
                    {
                        {
                            foreach (var range in mRanges)
                            {
                                if (!intPairVecContains(predicate.mRanges, range))
                                {
                                    return false;
                                }
                            }
                            return true;
                        }
                    }
                default:
                    Dus.Fatal("Unknown attribute type");
                    break;
            }
            return false;

        }

        /// <summary>
        /// Re-expresses each range through the attribute's ranges, scanned in order. An exact match
        /// is kept and i advances. An attribute range containing the range's start replaces it, and
        /// attribute ranges lying inside it are appended. Slot i is then rechecked without
        /// advancing.
        /// </summary>
        public void SplitToAttributeBounds()
        {
            Dus.Assert(mAttribute.mAttrType == AttributeType.Numeric, "Only numeric predicates can be split to bounds");
            for (int i = 0; i < mRanges.Count; )
            {
                var range = mRanges[i];
                foreach (var attrRange in mAttribute.mRanges)
                {
                    if (attrRange.Item1 == range.Item1 && attrRange.Item2 == range.Item2)
                    {
                        ++i;
                        break;
                    }
                    else if (attrRange.Item1 <= range.Item1 && attrRange.Item2 >= range.Item1)
                    {
                        // The local variable range still holds the removed bounds, so the
                        // remaining attribute ranges in this scan are compared against the
                        // original range.
                        mRanges.RemoveAt(i);
                        if (!intPairVecContains(mRanges, attrRange))
                        {
                            mRanges.Add(attrRange);
                        }
                    }
                    else if (attrRange.Item1 > range.Item1 && attrRange.Item2 <= range.Item2)
                    {
                        // Example: attribute ranges (0,9),(10,19) and a range (5,19). (0,9)
                        // replaces it, (10,19) is appended here, and the rechecks match both
                        // exactly, giving [(0,9),(10,19)].
                        if (!intPairVecContains(mRanges, attrRange))
                        {
                            mRanges.Add(attrRange);
                        }
                        continue;
                    }
                    else if (attrRange.Item2 > range.Item2)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Formats as name.[a b] or name.[0:9 20:29]. An empty set gives name.[].
        /// </summary>
        public override string ToString()
        {
            string result = mAttribute.mName;
            result += ".[";
            switch (mAttribute.mAttrType)
            {
                case AttributeType.Symbolic:
                    foreach (var value in mValues)
                    {
                        if (value != mValues.First())
                        {
                            result += " ";
                        }
                        result += value;
                    }
                    break;
                case AttributeType.Numeric:
                    foreach (var range in mRanges)
                    {
                        if (range != mRanges.First())
                        {
                            result += " ";
                        }
                        result += Convert.ToString(range.Item1);
                        result += ":";
                        result += Convert.ToString(range.Item2);
                    }
                    break;
                default:
                    Dus.Fatal("Unknown attribute type");
                    break;
            }
            result += "]";
            return result;
        }

        /// <summary>
        /// Tests coverage, not equality; an empty list gives false. Example: [(0,9)] contains (2,5)
        /// but not (5,12).
        /// </summary>
        private static bool intPairVecContains(List<Tuple<int,int>> intPairVec, Tuple<int,int> value)
        {
            bool result = false;
            foreach (var v in intPairVec)
            {
                if (v.Item1 <= value.Item1 && v.Item2 >= value.Item2)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }
    }
}
