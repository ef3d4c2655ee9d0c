/*
 * Holds a module's rules and finishing actions. Each finishing action goes to an inline or a
 * module list, and AddFinishingActionsToMap merges both lists into caller maps keyed by attribute.
 * Rule work is handed to each rule in the order the rules were added. OutputTray_Type gains a
 * module name that is kept out of XML serialization.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Ixvera.Ctlrsvc.syscapi;
using Ixvera.IFace.Systemconfig;

public partial class Module_Type
{
    // placement, set by ConfigMain: not read from the file
    [XmlIgnore]
    public ModulePosition position;
    [XmlIgnore]
    public string[] relativeModules;
    [XmlIgnore]
    public Module_Type referenceModule;

    private List<Rule> mRules = new List<Rule>();
    // inline actions serve the trays of every later module, the others only this module's trays
    private List<Predicate> mInlineFinishingActions = new List<Predicate>();
    private List<Predicate> mModuleFinishingActions = new List<Predicate>();

    public void AddRule(Rule rule)
    {
        mRules.Add(rule);
    }

    public void AddFinishingAction(Attribute attribute, string value, string inline)
    {
        Predicate action = attribute.CreatePredicate();
        action.AddValues(value);
        // Only the exact string "true" makes an action inline; "True", null or any other value
        // files it as a module action.
        if (inline == "true")
        {
            mInlineFinishingActions.Add(action);
        }
        else
        {
            mModuleFinishingActions.Add(action);
        }
    }

    /// <summary>
    /// Both maps are changed in place, so calling this for several modules gathers all their
    /// actions into the same two maps.
    /// </summary>
    public void AddFinishingActionsToMap(ref IDictionary<Attribute, Predicate> inlineActions, ref IDictionary<Attribute, Predicate> moduleActions)
    {
        MergeFinishingActions(mInlineFinishingActions, inlineActions);
        MergeFinishingActions(mModuleFinishingActions, moduleActions);
    }

    private static void MergeFinishingActions(List<Predicate> actions, IDictionary<Attribute, Predicate> map)
    {
        foreach (Predicate action in actions)
        {
            // Actions sharing an attribute become one entry, so values a then b on one attribute
            // leave a single map entry holding both.
            if (map.ContainsKey(action.mAttribute))
            {
                map[action.mAttribute].AddValues(action.mValues);
            }
            else
            {
                map[action.mAttribute] = action.CopyPredicate();
            }
        }
    }

    public void SplitNumericPredicatesToAttributeBounds()
    {
        foreach (Rule rule in mRules)
        {
            rule.SplitNumericPredicatesToAttributeBounds();
        }
    }

    public int BuildRuleContradictionConstraints(Ixvera.IFace.Chconfigi.IBuilder builder)
    {
        // This is the sum of the counts each rule returns, so a module with no rules gives 0.
        int result = 0;
        foreach (Rule rule in mRules)
        {
            result += rule.BuildRuleContradictionConstraints(builder, name);
        }
        return result;
    }
}

public partial class OutputTray_Type
{
    [XmlIgnore]
    public string moduleName;
}
