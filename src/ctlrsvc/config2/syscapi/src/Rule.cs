/*
 * Stores a boolean rule as a tree of child rules and attribute predicates joined by one operator,
 * and rewrites it into conjunctive normal form so that each clause can be reported as a conflict.
 * BuildRuleContradictionConstraints drives the steps in place. Implications become Or with a
 * negated antecedent, Not is pushed onto predicates by De Morgan, same-operator nesting is
 * flattened and same-attribute predicates are merged, And is distributed over Or, and implied or
 * always-true clauses are dropped. Each remaining clause is then negated predicate by predicate
 * and sent to the builder.
 */
using Ixvera.Proglibs.Dus;
using System;
using System.Collections.Generic;
using System.Linq;
using Ixvera.IFace.Chconfigi;

namespace Ixvera.Ctlrsvc.syscapi
{
    public class Rule
    {
        public RuleOperator mOperator;
        public String mName;
        public String mLabel;
        /// <summary>
        /// Child rules and predicates are alike operands of mOperator. For Implies, the first
        /// operand is stored wrapped in a Not rule.
        /// </summary>
        private List<Rule> mRules;
        private List<Predicate> mPredicates;
        /// <summary>
        /// For an Implies rule, these tell AddRule and AddPredicate whether the next operand is the
        /// antecedent. RemoveImplications also asserts that both operands are present.
        /// </summary>
        private bool mAntecedentReceived;
        private bool mConsequentReceived;
        public Rule(RuleOperator op, string label, string name)
        {
            mLabel = label;
            mName = name;
            mOperator = op;
            mRules = new List<Rule>();
            mPredicates = new List<Predicate>();
            mAntecedentReceived = false;
            mConsequentReceived = false;
        }

        /// <summary>
        /// This can simply switch the operator to Or because the antecedent already sits under a
        /// Not, so the rule reads as not A or B. It recurses into every child.
        /// </summary>
        private void RemoveImplications()
        {
            if (mOperator == RuleOperator.Implies)
            {
                Dus.Assert(mAntecedentReceived && mConsequentReceived, "An implication needs two arguments");
                mOperator = RuleOperator.Or;
            }

            foreach (var child in mRules)
            {
                child.RemoveImplications();
            }

        }

        /// <summary>
        /// A third operand on an implication fails the assertion.
        /// </summary>
        public void AddRule(Rule rule)
        {
            if (mOperator == RuleOperator.Implies)
            {
                if (!mAntecedentReceived)
                {
                    var container = new Rule(RuleOperator.Not, "", "");
                    container.AddRule(rule);
                    mRules.Add(container);
                    mAntecedentReceived = true;
                }
                else
                {
                    Dus.Assert(!mConsequentReceived, "An implication can only have two children");
                    mRules.Add(rule);
                    mConsequentReceived = true;
                }
            }
            else
            {
                mRules.Add(rule);
            }
        }

        /// <summary>
        /// Applies De Morgan in place by swapping And and Or, wrapping each child rule in Not and
        /// negating each predicate. No child may already be Not; RemoveNegations ensures this by
        /// clearing the children first.
        /// </summary>
        private void CreateNegation()
        {
            Dus.Assert(mOperator == RuleOperator.And || mOperator == RuleOperator.Or, "Unexpected error in algorithm");
            if (mOperator == RuleOperator.And)
            {
                mOperator = RuleOperator.Or;
            }
            else
            {
                mOperator = RuleOperator.And;
            }
            foreach (var child in mRules)
            {
                Dus.Assert(child.mOperator != RuleOperator.Not, "Unexpected error in algorithm");
            }
            if (mRules.Count > 0)
            {
                // Each pass wraps the front rule in Not and appends it. Because no child started
                // as Not, the loop stops once all children are wrapped. Example: [A B] becomes [B,
                // Not A] and then [Not A, Not B].
                while (mRules[0].mOperator != RuleOperator.Not)
                {
                    var temp = mRules[0];
                    mRules.RemoveAt(0);
                    var nottemp = new Rule(RuleOperator.Not, "", "");
                    nottemp.AddRule(temp);
                    mRules.Add(nottemp);
                }
            }
            for (int i = mPredicates.Count; i > 0; --i)
            {
                var temp = mPredicates[0];
                mPredicates.RemoveAt(0);
                mPredicates.Add(temp.CreateNegation());
            }
        }

        /// <summary>
        /// Eliminates Not bottom-up. A Not holding one predicate becomes that predicate's negation
        /// at this level. A Not holding one rule becomes that rule after CreateNegation.
        /// </summary>
        private void RemoveNegations()
        {
            for (int i = 0; i < mRules.Count; )
            {
                mRules[i].RemoveNegations();
                if (mRules[i].mOperator == RuleOperator.Not)
                {
                    Dus.Assert(
                        mRules[i].mPredicates.Count == 1 && mRules[i].mRules.Count == 0 ||
                        mRules[i].mPredicates.Count == 0 && mRules[i].mRules.Count == 1,
                        "Only one predicate or one rule is allowed in combination with the \"not\" operator."
                    );
                    if (mRules[i].mPredicates.Count == 1)
                    {
                        var temp = mRules[i].mPredicates[0];
                        mRules.RemoveAt(i);
                        mPredicates.Add(temp.CreateNegation());
                    }
                    else
                    {
                        var temp = mRules[i].mRules[0];
                        mRules.RemoveAt(i);
                        temp.CreateNegation();
                        // Appending puts the rule where the loop reaches it later. Its
                        // RemoveNegations call then resolves the Not wrappers just created. i
                        // stays put because slot i now holds the next child.
                        mRules.Add(temp);
                    }
                }
                else
                {
                    ++i;
                }
            }
        }

        /// <summary>
        /// In an And, predicates on the same attribute intersect; in an Or, they unite. Example: in
        /// an Or, color.[red] and color.[blue] become color.[red blue], kept in slot i.
        /// </summary>
        private void CombinePredicates()
        {
            for (int i = 0; i < mPredicates.Count; ++i)
            {
                for (int j = i + 1; j < mPredicates.Count; )
                {
                    if (mPredicates[i].mAttribute == mPredicates[j].mAttribute)
                    {
                        mPredicates[i].Combine(mOperator, mPredicates[j]);
                        mPredicates.RemoveAt(j);
                    }
                    else
                    {
                        ++j;
                    }
                }
            }
        }

        /// <summary>
        /// Flattening runs first because it can pull predicates from absorbed children up to this
        /// level, where CombinePredicates then merges them.
        /// </summary>
        private void Optimize()
        {
            RemoveBrackets();
            CombinePredicates();
        }

        private void GetChildren(ref List<Rule> rules, ref List<Predicate> predicates)
        {
            foreach (var child in mRules)
            {
                rules.Add(child);
            }
            foreach (var child in mPredicates)
            {
                predicates.Add(child);
            }
        }

        /// <summary>
        /// A predicate whose count of values or ranges equals the attribute's count is treated as
        /// always true. It makes an Or child always true, so that child is removed. In an And
        /// child, the predicate alone is dropped. Children left empty are removed too.
        /// </summary>
        private void RemoveObsoleteRules()
        {
            for (int i = 0; i < mRules.Count; )
            {
                var ruleOperator = mRules[i].mOperator;
                Dus.Assert(ruleOperator == RuleOperator.Or || ruleOperator == RuleOperator.And, "Unexpected error in algorithm");
                bool removed = false;
                for (int j = 0; j < mRules[i].mPredicates.Count; )
                {
                    bool accountsForAll = false;
                    switch (mRules[i].mPredicates[j].mAttribute.mAttrType)
                    {
                        case AttributeType.Symbolic:
                            // Coverage is judged by count only; the elements themselves are not
                            // compared.
                            accountsForAll = mRules[i].mPredicates[j].mValues.Count == mRules[i].mPredicates[j].mAttribute.mValues.Count;
                            break;
                        case AttributeType.Numeric:
                            accountsForAll = mRules[i].mPredicates[j].mRanges.Count == mRules[i].mPredicates[j].mAttribute.mRanges.Count;
                            break;
                        default:
                            Dus.Fatal("Unknown attribute type");
                            break;
                    }
                    if (accountsForAll)
                    {
                        if (ruleOperator == RuleOperator.Or)
                        {
                            // Removing the child already brings the next one into slot i, so
                            // removed blocks the index step below.
                            mRules.RemoveAt(i);
                            removed = true;
                            break;
                        }
                        else
                        {
                            mRules[i].mPredicates.RemoveAt(j);
                        }
                    }
                    else
                    {
                        ++j;
                    }
                }
                if (!removed)
                {
                    if (mRules[i].IsEmpty())
                    {
                        mRules.RemoveAt(i);
                    }
                    else
                    {
                        ++i;
                    }
                }
            }
        }

        private bool IsEmpty()
        {
            return (mRules.Count == 0 && mPredicates.Count == 0);
        }

        /// <summary>
        /// Children are optimized first. A child with the same operator is then dissolved into this
        /// rule. Because its operands are appended and visited later, nesting of any depth
        /// flattens. Example: And(a, And(b, c)) becomes And(a, b, c).
        /// </summary>
        private void RemoveBrackets()
        {
            for (int i = 0; i < mRules.Count; )
            {
                mRules[i].Optimize();
                if (mRules[i].mOperator == mOperator)
                {
                    mRules[i].GetChildren(ref mRules, ref mPredicates);
                    mRules.RemoveAt(i);
                }
                else
                {
                    ++i;
                }
            }
        }

        /// <summary>
        /// Top-level predicates act as one-literal clauses. An And with no children also counts as
        /// being in CNF.
        /// </summary>
        private bool IsInCNF()
        {
            bool isInCNF = true;
            if (mOperator != RuleOperator.And)
            {
                isInCNF = false;
            }
            if (isInCNF)
            {
                foreach (var child in mRules)
                {
                    if (child.mOperator != RuleOperator.Or || child.mRules.Count != 0)
                    {
                        isInCNF = false;
                        break;
                    }
                }
            }
            return isInCNF;
        }

        public void AddPredicate(Predicate predicate)
        {
            if (mOperator == RuleOperator.Implies)
            {
                if (!mAntecedentReceived)
                {
                    var container = new Rule(RuleOperator.Not, "", "");
                    container.AddPredicate(predicate);
                    mRules.Add(container);
                    mAntecedentReceived = true;
                }
                else
                {
                    Dus.Assert(!mConsequentReceived, "An implication can only have two children");
                    mPredicates.Add(predicate);
                    mConsequentReceived = true;
                }
            }
            else
            {
                mPredicates.Add(predicate);
            }
        }

        private Rule CopyRule()
        {
            var copy = new Rule(mOperator, mLabel, mName);
            foreach (var rule in mRules)
            {
                copy.AddRule(rule.CopyRule());
            }
            foreach (var predicate in mPredicates)
            {
                copy.AddPredicate(predicate.CopyPredicate());
            }
            return copy;
        }

        /// <summary>
        /// Performs one distribution step. The first Or rule that has a child rule is removed, and
        /// that rule, which must be an And, is split off. Each of its operands is then joined to a
        /// copy of the rest of the Or. Example: And(Or(x, And(a, b))) becomes And(Or(x, a), Or(x,
        /// b)).
        /// </summary>
        private void DistributeAndOverOr()
        {
            int orRule = -1;
            for (int i = 0; i < mRules.Count; i++)
            {
                Dus.Assert(mRules[i].mOperator == RuleOperator.Or, "Unexpected error in algorithm");
                if (mRules[i].mRules.Count > 0)
                {
                    orRule = i;
                    break;
                }
            }
            Dus.Assert(orRule != -1, "Unexpected error in algorithm");
            var rule = mRules[orRule];
            mRules.RemoveAt(orRule);
            Dus.Assert(rule.mRules.Count > 0, "Unexpected error in algorithm");
            // After Optimize, no child shares its parent's operator, so a rule nested in an Or is
            // expected to be an And.
            var andRule = rule.mRules[0];
            rule.mRules.RemoveAt(0);
            Dus.Assert(andRule.mOperator == RuleOperator.And, "Unexpected error in algorithm");
            foreach (var child in andRule.mRules)
            {
                var copiedRule = rule.CopyRule();
                copiedRule.AddRule(child.CopyRule());
                mRules.Add(copiedRule);
            }
            foreach (var child in andRule.mPredicates)
            {
                var copiedRule = rule.CopyRule();
                copiedRule.AddPredicate(child.CopyPredicate());
                mRules.Add(copiedRule);
            }
        }

        private Predicate GetPredicate(Attribute attribute)
        {
            return mPredicates.Find(p => p.mAttribute == attribute);
        }

        /// <summary>
        /// True when both rules are predicate-only Or clauses and each predicate of rule is a
        /// subset of this clause's predicate on the same attribute, meaning rule implies this
        /// clause. If this clause lacks one of the attributes, GetPredicate returns null and
        /// IsSubSet gives false.
        /// </summary>
        private bool IsSpecialization(Rule rule)
        {
            if (mOperator != RuleOperator.Or || rule.mOperator != RuleOperator.Or || mRules.Count != 0 || rule.mRules.Count != 0)
            {
                return false;
            }
            var isSpecialization = true;
            {
                foreach (var predicate in rule.mPredicates)
                {
                    if (!predicate.IsSubSet(GetPredicate(predicate.mAttribute)))
                    {
                        isSpecialization = false;
                        break;
                    }
                }
            }
            return isSpecialization;
        }

        /// <summary>
        /// In an And, a clause implied by another clause adds nothing. Clause j is removed when
        /// clause i implies it, and clause i is removed when clause j implies it, in which case i
        /// is not advanced. Example: Or(color.[red]) and Or(color.[red blue]) keep only the first.
        /// </summary>
        private void RemoveSpecializations()
        {
            if (mOperator != RuleOperator.And)
            {
                return;
            }
            for (int i = 0; i < mRules.Count; )
            {
                if (mRules[i].mRules != null && mRules[i].mRules.Count > 0 || mRules[i].mOperator != RuleOperator.Or)
                {
                    ++i;
                }
                else
                {
                    int j = i + 1;
                    bool removed = false;
                    while (j < mRules.Count)
                    {
                        if (mRules[j].IsSpecialization(mRules[i]))
                        {
                            mRules.RemoveAt(j);
                        }
                        else if (mRules[i].IsSpecialization(mRules[j]))
                        {
                            mRules.RemoveAt(i);
                            removed = true;
                            break;
                        }
                        else
                        {
                            ++j;
                        }
                    }
                    if (removed)
                    {
                        continue;
                    }
                    ++i;
                }
            }
        }

        /// <summary>
        /// Implications must be gone before negations are pushed down, since they introduce Not.
        /// Optimize must flatten the tree before IsInCNF and DistributeAndOverOr inspect it, and it
        /// runs again after each step to merge the new clauses.
        /// </summary>
        private void ToCNF()
        {
            RemoveImplications();
            RemoveNegations();
            Optimize();
            while (!IsInCNF())
            {
                DistributeAndOverOr();
                Optimize();
            }
            RemoveSpecializations();
        }

        /// <summary>
        /// Adjacent numeric pairs are merged into runs, and two ranges outside the attribute's
        /// mMin..mMax are always added. Example: [(0,4),(5,9),(20,29)] gives 0..9 and 20..29 plus
        /// those two outer ranges.
        /// </summary>
        private static IFace.Chconfigi.Predicate CreatePredicate(Predicate predicate)
        {
            if (predicate.mAttribute.mAttrType == AttributeType.Numeric)
            {
                var ranges = new List<Range>();
                // Starting ubound at lbound - 1 makes the first pair look adjacent. With no ranges
                // at all, only the outer ranges are produced.
                var lbound = predicate.mRanges.FirstOrDefault()?.Item1 ?? 0;
                var ubound = lbound - 1;
                foreach (var pair in predicate.mRanges)
                {
                    if (pair.Item1 == ubound + 1)
                    {
                        ubound = pair.Item2;
                    }
                    else
                    {
                        var range = new Range();
                        range.LowerBound = lbound;
                        range.UpperBound = ubound;
                        ranges.Add(range);
                        lbound = pair.Item1;
                        ubound = pair.Item2;
                    }
                    // The last pair flushes the open run, since nothing runs after the loop.
                    if (pair == predicate.mRanges.Last())
                    {
                        var range = new Range();
                        range.LowerBound = lbound;
                        range.UpperBound = ubound;
                        ranges.Add(range);
                    }
                }
                int inMinBound = predicate.mAttribute.mMin;
                int inMaxBound = predicate.mAttribute.mMax;

                var lbRange = new Range();
                lbRange.LowerBound = Int32.MinValue;
                lbRange.UpperBound = inMinBound - 1;
                ranges.Add(lbRange);
                var ubRange = new Range();
                ubRange.LowerBound = inMaxBound + 1;
                ubRange.UpperBound = Int32.MaxValue;
                ranges.Add(ubRange);
                
                return new NumericPredicate { Name = predicate.mAttribute.mName, IncludedValues = ranges };
            }
            else if (predicate.mAttribute.mAttrType == AttributeType.Symbolic)
            {
                return new SymbolicPredicate { Name = predicate.mAttribute.mName, IncludedValues = predicate.mValues };
            }
            else
            {
                Dus.Fatal("Unknown attribute type");
            }
            return null;
        }

        /// <summary>
        /// An Or clause fails only when all of its predicates fail, so the negations of its
        /// predicates together form one contradiction. Each predicate directly under this rule is a
        /// one-predicate clause and gets its own contradiction. Returns the number added.
        /// </summary>
        private int AddNegationToBuilder(IBuilder builder, string moduleName)
        {
            int result = 0;
            foreach (var child in mRules)
            {
                string constraintText = "Conflict on rule: ";
                constraintText += moduleName;
                constraintText += ".(";
                constraintText += mLabel + ":";
                constraintText += mName;
                constraintText += "), ";

                var constraint = new List<IFace.Chconfigi.Predicate>();
                foreach (var pred in child.mPredicates)
                {
                    if (child.mPredicates.Count() == 1)
                    {
                        // An empty predicate can never hold, so its negation covers the whole
                        // attribute and this clause always conflicts.
                        if (pred.mAttribute.mAttrType == AttributeType.Symbolic ? pred.mValues.Count() == 0 : pred.mRanges.Count() == 0)
                        {
                            Dus.Trace1("WARNING: Rule will always result in a contradiction on attribute \"" + pred.mAttribute.mName + "\": " + moduleName + ".(" + mName + ")");
                        }
                    }

                    var negation = pred.CreateNegation();

                    if (pred != child.mPredicates.First())
                    {
                        constraintText += " ";
                    }
                    constraintText += negation;
                    constraint.Add(CreatePredicate(negation));
                }
                builder.AddContradiction(constraint, ContradictionType.Sat, mLabel, constraintText);
                ++result;
                Dus.Trace2("Constraint generated: " + constraintText);
            }

            var temp = new List<IFace.Chconfigi.Predicate>();
            foreach (var predicate in mPredicates)
            {
                if (predicate.mAttribute.mAttrType == AttributeType.Symbolic ? predicate.mValues.Count() == 0 : predicate.mRanges.Count() == 0)
                {
                    Dus.Trace1("WARNING: Rule will always result in a contradiction on attribute \"" + predicate.mAttribute.mName + "\": " + moduleName + ".(" + mName + ")");
                }
                var negation = predicate.CreateNegation();
                string constraintText = "Conflict on rule: ";
                constraintText += moduleName;
                constraintText += ".(";
                constraintText += mLabel + ":";
                constraintText += mName;
                constraintText += "), ";
                constraintText += negation;
                temp.Clear();
                temp.Add(CreatePredicate(negation));
                Dus.Trace1("Constraint generated: " + constraintText);
                ++result;
                builder.AddContradiction(temp, ContradictionType.Sat, mLabel, constraintText);
            }

            return result;
        }

        /// <summary>
        /// The call changes this rule tree permanently. It returns 0 when the CNF is empty, meaning
        /// the rule always holds.
        /// </summary>
        public int BuildRuleContradictionConstraints(IBuilder builder, string moduleName)
        {
            ToCNF();
            RemoveObsoleteRules();
            int result = 0;
            if (!IsEmpty())
            {
                result = AddNegationToBuilder(builder, moduleName);
            }
            else
            {
                Dus.Trace1("WARNING: Rule was always true and has been ignored: " + moduleName + "." + mName);
            }

            return result;
        }

        /// <summary>
        /// Recurses through the whole tree; symbolic predicates are left untouched.
        /// </summary>
        public void SplitNumericPredicatesToAttributeBounds()
        {
            foreach (var child in mRules)
            {
                child.SplitNumericPredicatesToAttributeBounds();
            }
            foreach (var predicate in mPredicates)
            {
                if (predicate.mAttribute.mAttrType == AttributeType.Numeric)
                {
                    predicate.SplitToAttributeBounds();
                }
            }
        }
    }
}
