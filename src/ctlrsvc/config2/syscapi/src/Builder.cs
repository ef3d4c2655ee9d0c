/*
 * Turns module, engine and attribute descriptions into contradiction constraints and commits them
 * through a builder opened from ContradictionConfigurationConnector. BuildConstraints fills the
 * static fields and then runs the steps in a fixed order: it sorts the modules, registers every
 * attribute with the builder, has each module split its numeric predicates, builds the constraints
 * and commits. When unavailable constraints are requested, it first marks absent trays
 * unavailable, then pairs present output trays and present input trays with attribute values the
 * relevant modules do not support. Those pairs are split, merged and written. When violations are
 * requested, each module adds its own rule contradictions. All state is static and shared, so one
 * build must finish before another starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixvera.IFace.Chconfigi;
using Ixvera.Proglibs.Dus;

namespace Ixvera.Ctlrsvc.syscapi
{
    class Builder
    {
        /// <summary>
        /// Label template for invalid-configuration contradictions; every '*' in it is replaced by
        /// the upper-cased attribute name in ExpandLabel.
        /// </summary>
        private static string mUnavailable;
        /// <summary>
        /// Label template for contradictions that apply only to some trays
        /// (ConfigurationNotSupportedOnTarget), expanded the same way as mUnavailable.
        /// </summary>
        private static string mUnsupported;
        /// <summary>
        /// Running count of contradictions added, reset at the start of each BuildConstraints call
        /// and reported in its closing trace; module rule contradictions are added from the counts
        /// the modules return.
        /// </summary>
        private static int mNrOfConstraints;
        /// <summary>
        /// Modules sorted ascending by numeric order; orderModules replaces this list, so index
        /// order is what both tray passes rely on when they walk it forwards or backwards.
        /// </summary>
        private static List<Module_Type> mModules = new List<Module_Type>();
        private static List<string> mModuleTypes;
        private static List<Attribute> mAttributes;
        /// <summary>
        /// Engine entry whose finishing actions seed the supported map in the input-tray pass
        /// before any module is merged in.
        /// </summary>
        private static Module_Type mEngine;
        /// <summary>
        /// Builder opened for one BuildConstraints call; every helper writes to it and it is
        /// committed only after all constraints are added.
        /// </summary>
        private static IBuilder mBuilder;

        public static void BuildConstraints(
            bool buildUnavailable,
            bool buildViolations,
            string unavailable,
            string unsupported,
            List<string> moduleTypes,
            List<Attribute> attributes,
            List<Module_Type> modules,
            Module_Type engine)
        {
            Dus.Trace2("Generating constraints");
            // A new builder is opened on every call, so nothing written by an earlier call is
            // reused.
            mBuilder = ContradictionConfigurationConnector.Connect().OpenBuilder();
            mUnavailable = unavailable;
            mUnsupported = unsupported;
            mEngine = engine;
            mNrOfConstraints = 0;
            mModuleTypes = moduleTypes;
            mAttributes = attributes;
            // Clearing only empties the old list; orderModules then assigns a freshly sorted list
            // in its place.
            mModules.Clear();

            // Attributes are registered with the builder and numeric predicates are split before
            // any constraint is built, so every AddContradiction and SetUnavailable call comes
            // after CreateBuilderAttributes.
            orderModules(modules);
            CreateBuilderAttributes();
            SplitNumericPredicatesToAttributeBounds();
            BuildAllConstraints(buildUnavailable, buildViolations);
            mBuilder.Commit();

            Dus.Trace2("Finished generating " + mNrOfConstraints + " constraints");
        }

        /// <summary>
        /// Sorts by the integer value of each module's order string, so "10" comes after "9";
        /// int.Parse throws a FormatException on a non-numeric order. OrderBy is stable, so modules
        /// with equal keys keep their input order.
        /// </summary>
        private static void orderModules(List<Module_Type> modules)
        {
            // Sort modules by their order
            mModules = modules
                .OrderBy(o => int.Parse(o.order))
                .ToList();
            // Sorting puts modules with identical order strings next to each other, so comparing
            // neighbours is enough to find such duplicates.
            int moduleLength = mModules.Count;
            if (moduleLength > 1)
            {
                for (int i = 0; i < moduleLength - 1; ++i)
                {
                    Dus.Assert(mModules[i].order != mModules[i + 1].order, "There are two different modules with the same order (" + mModules[i].order + ") : " + mModules[i].name + " and " + mModules[i + 1].name);
                }
            }
        }

        private static Attribute GetOutputTraysAttribute()
        {
            // The output tray attribute is found by its exact name; the tray passes and the
            // finishing-action pass all depend on it.
            Attribute attribute = mAttributes.Find(p => p.mName == "output_location");
            Dus.Assert(attribute != null, "There is no attribute that defines the output trays");
            return attribute;
        }

        private static Attribute GetInputTraysAttribute()
        {
            Attribute attribute = mAttributes.Find(p => p.mName == "input_location");
            Dus.Assert(attribute != null, "There is no attribute that defines the input trays");
            return attribute;
        }

        /// <summary>
        /// Converts internal predicates into interface predicates. Numeric predicates become lists
        /// of coalesced ranges, symbolic predicates pass their value list through, and any other
        /// attribute type ends in Dus.Fatal.
        /// </summary>
        private static List<Ixvera.IFace.Chconfigi.Predicate> CreatePredicatesList(List<Predicate> predicates)
        {
            List<Ixvera.IFace.Chconfigi.Predicate> predicateList = new List<IFace.Chconfigi.Predicate>();
            foreach (Predicate predicate in predicates)
            {
                if (predicate.mAttribute.mAttrType == AttributeType.Numeric)
                {
                    List<Ixvera.IFace.Chconfigi.Range> ranges = new List<IFace.Chconfigi.Range>();
                    // mRanges must be non-empty, because First() throws InvalidOperationException
                    // on an empty sequence. Setting end to begin - 1 makes the first range always
                    // extend the current run.
                    int begin = predicate.mRanges.First().Item1;
                    int end = begin - 1;
                    foreach (Tuple<int, int> range in predicate.mRanges)
                    {
                        // Adjacent ranges are coalesced while each starts right after the previous
                        // end. For example, (1,3),(4,6),(9,10) walks as begin=1, end=3, then
                        // end=6; at (9,10) the gap writes [1,6] and starts a new run. At the last
                        // element [9,10] is flushed, giving [1,6] and [9,10].
                        if (range.Item1 == end + 1)
                        {
                            end = range.Item2;
                        }
                        else
                        {
                            Ixvera.IFace.Chconfigi.Range ChconfigiRange = new Ixvera.IFace.Chconfigi.Range();
                            ChconfigiRange.LowerBound = begin;
                            ChconfigiRange.UpperBound = end;
                            ranges.Add(ChconfigiRange);
                            begin = range.Item1;
                            end = range.Item2;
                        }
                        // The last run is written only here, when the loop reaches the final
                        // element of mRanges.
                        if (range == predicate.mRanges.Last())
                        {
                            Ixvera.IFace.Chconfigi.Range ChconfigiRange = new Ixvera.IFace.Chconfigi.Range();
                            ChconfigiRange.LowerBound = begin;
                            ChconfigiRange.UpperBound = end;
                            ranges.Add(ChconfigiRange);
                        }
                    }
                    int min = predicate.mAttribute.mMin;
                    int max = predicate.mAttribute.mMax;

                    // Two open-ended ranges are also added: everything below the attribute's mMin
                    // and everything above its mMax. For example, min=0 and max=100 add
                    // [int.MinValue,-1] and [101,int.MaxValue].
                    Ixvera.IFace.Chconfigi.Range rangeMin = new Ixvera.IFace.Chconfigi.Range();
                    rangeMin.LowerBound = int.MinValue;
                    rangeMin.UpperBound = min - 1;
                    ranges.Add(rangeMin);
                    Ixvera.IFace.Chconfigi.Range rangeMax = new Ixvera.IFace.Chconfigi.Range();
                    rangeMax.LowerBound = max + 1;
                    rangeMax.UpperBound = int.MaxValue;
                    ranges.Add(rangeMax);
                    NumericPredicate numericPredicate = new NumericPredicate();
                    numericPredicate.Name = predicate.mAttribute.mName;
                    numericPredicate.IncludedValues = ranges;
                    predicateList.Add(numericPredicate);
                }
                else if (predicate.mAttribute.mAttrType == AttributeType.Symbolic)
                {
                    SymbolicPredicate symbolicPredicate = new SymbolicPredicate();
                    symbolicPredicate.Name = predicate.mAttribute.mName;
                    symbolicPredicate.IncludedValues = predicate.mValues;
                    predicateList.Add(symbolicPredicate);
                }
                else
                {
                    Dus.Fatal("Unknown attribute type");
                }
            }
            return predicateList;
        }

        /// <summary>
        /// Reads mAttributes and mBuilder, so it only works after BuildConstraints has set them.
        /// </summary>
        public static void CreateBuilderAttributes()
        {
            foreach (Attribute attribute in mAttributes)
            {
                attribute.CreateBuilderAttribute(mBuilder);
            }
        }

        private static void SplitNumericPredicatesToAttributeBounds()
        {
            foreach (Module_Type module in mModules)
            {
                module.SplitNumericPredicatesToAttributeBounds();
            }
        }

        /// <summary>
        /// Collects the present tray names of all modules into one output predicate and one input
        /// predicate. The tray values outside those sets are marked unavailable and invalid. The
        /// two out parameters return how many present output and input tray values were collected,
        /// and the later passes use them to decide whether a value misses every tray.
        /// </summary>
        private static void BuildUnsupportedModuleConstraints(ref int nrOfOutputTrays, ref int nrOfInputTrays)
        {
            Predicate outputTrays = GetOutputTraysAttribute().CreatePredicate();
            Predicate inputTrays = GetInputTraysAttribute().CreatePredicate();
            foreach (Module_Type module in mModules)
            {
                AddPresentOutputTrays(outputTrays, module);
                AddPresentInputTrays(inputTrays, module);
            }
            // With no present tray of either kind, every attribute gets an invalid contradiction
            // on the negation of a new predicate. Symbolic attributes also have all their values
            // marked unavailable.
            if (outputTrays.mValues.Count == 0 && inputTrays.mValues.Count == 0)
            {
                Dus.Trace2("WARNING: No present input and output trays are enabled, every value of every attribute will result in a contradiction.");

                foreach (Attribute attribute in mAttributes)
                {
                    Predicate notAllValues = attribute.CreatePredicate().CreateNegation();
                    string label = ExpandLabel(mUnavailable, attribute.mName);
                    string type = "Unavailable: " + label + ":" + notAllValues;
                    Dus.Trace2("Constraint generated:" + type);
                    mNrOfConstraints++;
                    List<Ixvera.IFace.Chconfigi.Predicate> contradictionObject = CreatePredicatesList(new List<Predicate> { notAllValues });
                    mBuilder.AddContradiction(contradictionObject, ContradictionType.ConfigurationIsInvalid, label, type);
                    if (attribute.mAttrType == AttributeType.Symbolic)
                    {
                        attribute.SetUnavailable(mBuilder, attribute.mValues);
                    }
                }
            }
            // The negation holds the output tray values that no module reported as present; these
            // are both blocked in the builder and written as an invalid-configuration
            // contradiction.
            if (outputTrays.mValues.Count != 0)
            {
                //Set the output trays not available on target level, stop all clients from configuring any of these values
                Predicate unavailableOutputTrays = outputTrays.CreateNegation();
                unavailableOutputTrays.mAttribute.SetUnavailable(mBuilder, unavailableOutputTrays.mValues);

                string error = ExpandLabel(mUnavailable, outputTrays.mAttribute.mName);
                string outputTraysType = "Not available: " + error + ":" + unavailableOutputTrays;
                Dus.Trace2("Constraint generated: " + outputTraysType);
                List<Ixvera.IFace.Chconfigi.Predicate> contradictionObject = CreatePredicatesList(new List<Predicate> { unavailableOutputTrays });
                mNrOfConstraints++;
                mBuilder.AddContradiction(contradictionObject, ContradictionType.ConfigurationIsInvalid, error, outputTraysType);
            }
            if (inputTrays.mValues.Count != 0)
            {
                //Set the input trays not available on target level, stop all clients from configuring any of these values
                Predicate unavailableInputTrays = inputTrays.CreateNegation();
                unavailableInputTrays.mAttribute.SetUnavailable(mBuilder, unavailableInputTrays.mValues);

                string error = ExpandLabel(mUnavailable, inputTrays.mAttribute.mName);
                string inputTraysType = "Not available: " + error + ":" + unavailableInputTrays;
                Dus.Trace2("Constraint generated: " + inputTraysType);
                List<Ixvera.IFace.Chconfigi.Predicate> contradictionObject = CreatePredicatesList(new List<Predicate> { unavailableInputTrays });
                mNrOfConstraints++;
                mBuilder.AddContradiction(contradictionObject, ContradictionType.ConfigurationIsInvalid, error, inputTraysType);
            }
            // These counts are taken after all modules are added and become nrOfTrays in the write
            // phase, where a tray set of exactly this size means a value is missing on every
            // present tray.
            nrOfOutputTrays = outputTrays.mValues.Count;
            nrOfInputTrays = inputTrays.mValues.Count;
        }

        /// <summary>
        /// Adds the names of the module's output trays whose present flag is set to pred; a module
        /// with none present leaves pred unchanged.
        /// </summary>
        private static void AddPresentOutputTrays(Predicate pred, Module_Type module)
        {
            List<string> presentOutputTrays = new List<string>();
            foreach (OutputTray_Type outputTray in module.OutputTrays)
            {
                if (outputTray.present)
                {
                    presentOutputTrays.Add(outputTray.name);
                }
            }
            pred.AddValues(presentOutputTrays);
        }

        private static void AddPresentInputTrays(Predicate pred, Module_Type module)
        {
            List<string> presentInputTrays = new List<string>();
            foreach (InputTray_Type inputTray in module.InputTrays)
            {
                if (inputTray.present)
                {
                    presentInputTrays.Add(inputTray.name);
                }
            }
            pred.AddValues(presentInputTrays);
        }

        /// <summary>
        /// Replaces every '*' in the template with the upper-cased name. For example, "* not
        /// available" with "staple" gives "STAPLE not available". A template without '*' is
        /// returned unchanged.
        /// </summary>
        private static string ExpandLabel(string label, string name)
        {
            return label.Replace("*", name.ToUpper());
        }

        /// <summary>
        /// Builds input tray constraints. The supported map starts from the engine's finishing
        /// actions, and then modules are merged from the highest order down. For each module, the
        /// map therefore covers that module, every module after it in order and the engine, and its
        /// present input trays are paired against that accumulated support.
        /// </summary>
        private static void BuildUnsupportedInputTrayConstraints(int nrOfInputTrays)
        {
            IDictionary<Attribute, Predicate> supported = new Dictionary<Attribute, Predicate>();
            List<Tuple<Predicate, Predicate>> unSupported = new List<Tuple<Predicate, Predicate>>();
            mEngine.AddFinishingActionsToMap(ref supported, ref supported);

            //Set input trays on first value => output trays on any of its values
            Attribute outputtrays = GetOutputTraysAttribute();
            // The output tray entry is replaced with a new predicate here, so it holds only the
            // present output trays added in the loop below, not anything the engine put in that
            // key.
            supported[outputtrays] = outputtrays.CreatePredicate();
            for (int i = mModules.Count - 1; i >= 0; --i)
            {
                Module_Type module = mModules.ElementAt(i);
                module.AddFinishingActionsToMap(ref supported, ref supported);
                AddPresentOutputTrays(supported[outputtrays], module);

                BuildUnsupportedInputTrays(supported, unSupported, module);
            }
            // The pairs are written with the input tray count, so a value that is unsupported for
            // every present input tray becomes an invalid contradiction rather than a
            // tray-specific one.
            BuildUnsupportedFinishingActionConstraints(unSupported, nrOfInputTrays);
        }

        //Did an egineer specify a contradictions between input trays and input tray specific values ?
        private static void BuildUnsupportedInputTrays(IDictionary<Attribute, Predicate> supported, List<Tuple<Predicate, Predicate>> unSupported, Module_Type module)
        {
            // Get the input tray values this module supports.
            Predicate SupportedInputTrays = GetInputTraysAttribute().CreatePredicate();

            // Check to see which input tray values are present
            AddPresentInputTrays(SupportedInputTrays, module);

            // Modules without present input trays add no pairs.
            if (SupportedInputTrays.mValues.Count() > 0)
            {
                foreach (Attribute attribute in mAttributes)
                {
                    // Every symbolic attribute except the input tray attribute itself is checked,
                    // including output_location, whose supported entry is the accumulated set of
                    // present output trays.
                    if(attribute.mAttrType == AttributeType.Symbolic && !ReferenceEquals(attribute, SupportedInputTrays.mAttribute))
                    {
                        if(!supported.ContainsKey(attribute))
                        {
                            // The fresh predicate stays in the caller's map, so it remains there
                            // for the modules handled after this one.
                            supported[attribute] = attribute.CreatePredicate();
                        }

                        Predicate UnsupportedValues = supported[attribute].CreateNegation();

                        if (UnsupportedValues.mValues.Count() > 0)
                        {
                            // The tray predicate is copied because the merge phase later combines
                            // tray predicates in place with Combine, and pairs must not share one
                            // instance.
                            Tuple<Predicate, Predicate> unsupport = new Tuple<Predicate, Predicate>(UnsupportedValues, SupportedInputTrays.CopyPredicate());
                            unSupported.Add(unsupport);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The unavailable passes run in order because the module pass produces the tray counts
        /// that the two later passes need; violations are independent and come last.
        /// </summary>
        private static void BuildAllConstraints(bool buildUnavailable, bool buildViolations)
        {
            if (buildUnavailable)
            {
                int nrOfOutputTrays = 0;
                int nrOfInputTrays = 0;
                BuildUnsupportedModuleConstraints(ref nrOfOutputTrays, ref nrOfInputTrays);
                BuildUnsupportedFinishingActionConstraints(nrOfOutputTrays);
                BuildUnsupportedInputTrayConstraints(nrOfInputTrays);
            }
            if (buildViolations)
            {
                BuildRuleContradictionConstraints();
            }
        }

        /// <summary>
        /// Walks modules in ascending order. supported accumulates across modules, and temp starts
        /// empty for each module. After AddFinishingActionsToMap, every entry already in supported
        /// is copied or merged into temp, so temp holds the module's own entries plus everything
        /// accumulated so far, and it is checked against the module's present output trays.
        /// </summary>
        private static void BuildUnsupportedFinishingActionConstraints(int nrOfOutputTrays)
        {
            IDictionary<Attribute, Predicate> supported = new Dictionary<Attribute, Predicate>();
            List<Tuple<Predicate, Predicate>> unSupported = new List<Tuple<Predicate,Predicate>>();
            foreach (Module_Type module in mModules)
            {
                IDictionary<Attribute, Predicate> temp = new Dictionary<Attribute, Predicate>();
                //add / merge finishing hat modules to map
                module.AddFinishingActionsToMap(ref supported, ref temp);
                //fill missing attributes in the temp map
                foreach(KeyValuePair<Attribute,Predicate> keyValuePair in supported)
                {
                    if(!temp.ContainsKey(keyValuePair.Key))
                    {
                        // A copy is stored so that later AddValues calls on temp do not change the
                        // predicate kept in supported.
                        temp[keyValuePair.Key] = keyValuePair.Value.CopyPredicate();
                    }
                    else
                    {
                        temp[keyValuePair.Key].AddValues(keyValuePair.Value.mValues);
                    }
                }
                BuildUnsupportedFinishingActions(temp, unSupported, module);
            }
            BuildUnsupportedFinishingActionConstraints(unSupported, nrOfOutputTrays);
        }

        private static void BuildRuleContradictionConstraints()
        {
            foreach (Module_Type module in mModules)
            {
                // Each module writes its own rule contradictions to the builder and returns how
                // many it added.
                mNrOfConstraints += module.BuildRuleContradictionConstraints(mBuilder);
            }
        }

        //Did an egineer specify a contradictions between output trays and finishing actions?
        private static void BuildUnsupportedFinishingActions(
        IDictionary<Attribute, Predicate> supported, List<Tuple<Predicate, Predicate>> unSupported, Module_Type module)
        {
            // Get the output trays this module supports
            Predicate SupportedOutputTrays = GetOutputTraysAttribute().CreatePredicate();

            // Check to see which output tray values are present
            AddPresentOutputTrays(SupportedOutputTrays, module);

            if (SupportedOutputTrays.mValues.Count() > 0)
            {
                foreach (Attribute attribute in mAttributes)
                {
                    // Neither tray attribute is checked here: output_location is excluded by
                    // reference and input_location by name.
                    if (attribute.mAttrType == AttributeType.Symbolic && !ReferenceEquals(attribute, SupportedOutputTrays.mAttribute) && !attribute.mName.Equals("input_location"))
                    {
                        if(!supported.ContainsKey(attribute))
                        {
                            supported[attribute] = attribute.CreatePredicate();
                        }
                        // Per finishing option, get the negation of all values it supports
                        Predicate UnsupportedValues = supported[attribute].CreateNegation();
                        //Any supported value remains 
                        if (UnsupportedValues.mValues.Count() > 0)
                        {
                            // Store for output tray constraint writing later.
                            Tuple<Predicate/*featureValue*/, Predicate/*outputTray*/> unsupport = new Tuple<Predicate, Predicate>(UnsupportedValues, SupportedOutputTrays.CopyPredicate());
                            unSupported.Add(unsupport);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes constraints from (values, trays) pairs in three steps. It splits every pair into
        /// one pair per value, ORs together the tray sets of pairs with the same attribute and
        /// value set, then ORs together the value sets of pairs with the same attribute and tray
        /// set. nrOfTrays is the present tray count for the kind of tray in Item2.
        /// </summary>
        private static void BuildUnsupportedFinishingActionConstraints(List<Tuple<Predicate, Predicate>> unSupported, int nrOfTrays)
        {
            //combine elements of the attributes that are present on all trays
            for (int i = 0, end = unSupported.Count(); i < end; ++i)
            {
                //foreach value in the unsupported attribute create a new unsupported attribute with that value and znew output trays that also share the initial value 
                foreach (String value in unSupported[0].Item1.mValues)
                {
                    // Each value gets a new predicate of the same attribute with only that value
                    // added, plus its own tray copy. The pair is appended at the back, and the
                    // original at index 0 is removed afterwards. With end fixed at the starting
                    // count, [({a,b},T1),({c},T2)] becomes [({a},T1),({b},T1),({c},T2)].
                    Tuple<Predicate, Predicate> splitUnSupported = new Tuple<Predicate, Predicate>(unSupported[0].Item1.mAttribute.CreatePredicate(), unSupported[0].Item2.CopyPredicate());

                    List<string> list = new List<string>();
                    list.Add(value);

                    splitUnSupported.Item1.AddValues(list);
                    unSupported.Add(splitUnSupported);
                }
                unSupported.RemoveAt(0);
            }
            /*no matter the order of the attributes, if the attributes are the same, 
             * and the number of files is the same, and the values of the files are the same,
             *  the files can be combined with the logic or*/

            // Merge constraint objects that apply to the same number of same feature values / trays.
            for (int i = 0; i < unSupported.Count(); ++i)
            {
                // j is advanced only when nothing is removed, because RemoveAt shifts the next
                // candidate into position j.
                for(int j = i + 1; j < unSupported.Count(); )
                {
                    // Two pairs have the same value set when their counts match and every value of
                    // i is found in j. For example, ({a},T1) and ({a},T2) become ({a}, T1 or T2),
                    // and the second pair is dropped.
                    if (unSupported[i].Item1.mAttribute == unSupported[j].Item1.mAttribute && unSupported[i].Item1.mValues.Count() == unSupported[j].Item1.mValues.Count())
                    {
                        bool mergeEnabled = true;
                        foreach (string value in unSupported[i].Item1.mValues)
                        {
                            mergeEnabled &= unSupported[j].Item1.mValues.Contains(value);
                        }
                        if (mergeEnabled)
                        {
                            // Combine.
                            unSupported[i].Item2.Combine(RuleOperator.Or, unSupported[j].Item2);
                            unSupported.RemoveAt(j);
                        }
                        else
                        {
                            ++j;
                        }
                    }
                    else
                    {
                        ++j;
                    }
                }
            }

            // Merge constraint objects that apply to the same trays.
            for (int i = 0; i < unSupported.Count(); ++i)
            {
                for (int j = i + 1; j < unSupported.Count(); )
                {
                    // The same check is now done on the tray sets. For example, ({a},{t1,t2}) and
                    // ({b},{t1,t2}) become ({a or b},{t1,t2}).
                    if (unSupported[i].Item1.mAttribute == unSupported[j].Item1.mAttribute && unSupported[i].Item2.mValues.Count() == unSupported[j].Item2.mValues.Count())
                    {
                        bool mergeEnabled = true;
                        foreach (string value in unSupported[i].Item2.mValues)
                        {
                            mergeEnabled &= unSupported[j].Item2.mValues.Contains(value);
                        }
                        if (mergeEnabled)
                        {
                            // Combine.
                            unSupported[i].Item1.Combine(RuleOperator.Or, unSupported[j].Item1);
                            unSupported.RemoveAt(j);
                        }
                        else
                        {
                            ++j;
                        }
                    }
                    else
                    {
                        ++j;
                    }
                }
            }

            // Now write the constraints.
            foreach (var finishing_option_output_tray in unSupported)
            {
                // No constraints are written for attributes whose name contains 'drv_'.
                if (!finishing_option_output_tray.Item1.mAttribute.mName.Contains("drv_"))
                {
                    // If all trays were covered and all finishing values were uncovered, the producer made a mistake in the specification
                    bool allTraysNotSupported = finishing_option_output_tray.Item2.mValues.Count() == nrOfTrays;
                    // When the value set also lists every value of the attribute, no value of that
                    // attribute can be used on any tray, so only a warning is traced and the
                    // constraint is still written below.
                    if (allTraysNotSupported && finishing_option_output_tray.Item1.mValues.Count() == finishing_option_output_tray.Item1.mAttribute.mValues.Count)
                    {
                        Dus.Trace1("WARNING: No module supports any value of attribute " + finishing_option_output_tray.Item1.mAttribute.mName + " all values of this attribute will result in a contradiction.");
                    }

                    string type;
                    // A value missing on every present tray is invalid everywhere. It is written
                    // without trays and also blocked in the builder, whereas a value missing on
                    // only some trays is written together with those trays as not supported on the
                    // target.
                    if (allTraysNotSupported)
                    {
                        string error = ExpandLabel(mUnavailable, finishing_option_output_tray.Item1.mAttribute.mName);
                        type = "Not available: " + error +":";
                        type += finishing_option_output_tray.Item1;
                        List<Ixvera.IFace.Chconfigi.Predicate> contradictionObject = CreatePredicatesList(new List<Predicate> 
                        {
                            finishing_option_output_tray.Item1
                        });
                        mBuilder.AddContradiction(contradictionObject, ContradictionType.ConfigurationIsInvalid, error, type);
                        // Set the finishing option not available on target level, stop all clients from configuring this value
                        finishing_option_output_tray.Item1.mAttribute.SetUnavailable(mBuilder, finishing_option_output_tray.Item1.mValues);
                    }
                    else
                    {
                        string error = ExpandLabel(mUnsupported, finishing_option_output_tray.Item1.mAttribute.mName);
                        type = "Unsupported: " + error + ":";
                        type += finishing_option_output_tray.Item1;
                        type += " for ";
                        type += finishing_option_output_tray.Item2;
                        List<Ixvera.IFace.Chconfigi.Predicate> contradictionObject = CreatePredicatesList(new List<Predicate>
                        {
                            finishing_option_output_tray.Item1,
                            finishing_option_output_tray.Item2,
                            });
                        mBuilder.AddContradiction(contradictionObject, ContradictionType.ConfigurationNotSupportedOnTarget, error, type);
                    }
                    // The counter only grows for attributes that pass the drv_ name filter, once
                    // per written pair.
                    mNrOfConstraints++;
                    Dus.Trace1("Constraint generated: " + type);
                }
            }
        }
    }
}
