/*
 * Models one named attribute that is either symbolic, with a list of string values, or numeric,
 * with a lower and upper bound. For numeric attributes, AddRange collects every range start and
 * end point and rebuilds mRanges as adjacent, non-overlapping pieces. CreateBuilderAttribute
 * registers the attribute with an IBuilder, and SetUnavailable then marks symbolic values as not
 * available.
 */
using Ixvera.IFace.Chconfigi;
using Ixvera.Proglibs.Dus;
using System;
using System.Collections.Generic;

namespace Ixvera.Ctlrsvc.syscapi
{
    public class Attribute
    {
        public string mName;
        public AttributeType mAttrType;
        public List<string> mValues;
        /// <summary>
        /// Keys are range starts and exclusive ends (max+1); the stored values are always true and
        /// only the keys matter.
        /// </summary>
        public SortedList<int, bool> mBounds;
        public List<Tuple<int, int>> mRanges;
        public int mMin;
        public int mMax;

        /// <summary>
        /// mValues is not created here, so callers assign it before using HasValue or building a
        /// symbolic attribute.
        /// </summary>
        public Attribute(string name, AttributeType attrType)
        {
            mName = name;
            mAttrType = attrType;

            mMin = 0;
            mMax = 0;

            mBounds = new SortedList<int, bool>();
            mRanges = new List<Tuple<int, int>>();
        }

        public Predicate CreatePredicate()
        {
            return new Predicate(this);
        }

        public bool HasValue(string value)
        {
            return mValues.Contains(value);
        }

        /// <summary>
        /// Example: AddRange(0,9) gives bounds {0,10} and range [0,9]; a following AddRange(5,14)
        /// gives bounds {0,5,10,15} and ranges [0,4], [5,9], [10,14].
        /// </summary>
        public void AddRange(int min, int max)
        {
            if (!mBounds.ContainsKey(min))
                mBounds.Add(min, true);

            // min and exclusive max
            if (!mBounds.ContainsKey(max+1))
                mBounds.Add(max+1, true);

            Dus.Assert(min <= max, "Invalid range (minimum should be lower than or equal to the maximum)");
            // mMin and mMax start at 0, so they are set before ranges are added.
            Dus.Assert(min >= mMin, "Invalid minimum value (below lowerbound)");
            Dus.Assert(max <= mMax, "Invalid maximum value (above upperbound)");

            // calculate all ranges based on min, max
            mRanges.Clear();

            int sBegin = 0;
            bool sFirst = true;

            // Each pair of neighbouring bounds yields one range ending just below the next bound,
            // and the last bound only closes a range.
            foreach (KeyValuePair<int, bool> kvp in mBounds)
            {
                if (sFirst)
                {
                    sBegin = kvp.Key;
                    sFirst = false;
                }
                else
                {
                    var tRange = new Tuple<int, int>(sBegin, kvp.Key - 1);
                    mRanges.Add(tRange);

                    sBegin = kvp.Key;
                }
            }
        }

        public void CreateBuilderAttribute(IBuilder builder)
        {
            switch (mAttrType)
            {
            case AttributeType.Symbolic:
                builder.CreateSymbolicAttribute(mName, mValues);
                break;

            case AttributeType.Numeric:
                // Only mMin and mMax reach the builder; mRanges is not passed here.
                var tRange = new Range();
                tRange.LowerBound = mMin;
                tRange.UpperBound = mMax;

                builder.CreateNumericAttribute(mName, tRange);
                break;

            default:
                Dus.Fatal("Unknown attribute type");
                break;
            }
        }

        public void SetUnavailable(IBuilder builder, List<string> values)
        {
            Dus.Assert(mAttrType == AttributeType.Symbolic, "");

            // unavailable: true implies availability: false
            builder.SetSymbolAvailability(mName, values, false);
        }
    }
}
