/*
 * Base for scenario items. It finds the owning Scenario and parses an optional execution condition
 * into a controller property, a comparison kind, an operand and a negation flag. EvaluateCondition
 * later reads that property from the scenario's controller by reflection and compares it with the
 * operand, so the controller must exist when a conditioned item is built. ExpandInterval turns
 * comma-separated lists with ranges into single values for the 'in' test. Execute is an empty hook
 * for subclasses.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace BravaTro.Common
{
    public class ScenarioItem
    {
        private enum ConditionType
        {
            None,
            Equals,
            Contains,
            Bool
        }

        private ConditionType conditionType = ConditionType.None;
        readonly PropertyInfo condition = null;        
        readonly bool negateCondition = false;
        readonly string operandValue;        

        readonly Scenario scenario;
        public ScenarioItem(ScenarioItem parentItem, string condition)
        {
            // A Scenario is its own root and passes no parent. Every other item must have a
            // parent, from which it takes the scenario reference.
            if (parentItem == null && this is Scenario)
                scenario = this as Scenario;
            else if (parentItem != null)
                scenario = parentItem.Scenario;
            else
                throw new ArgumentException("parentItem has an invalid value", "parentItem");

            if (!string.IsNullOrEmpty(condition))
            {
                if (scenario == this)
                    throw new NotSupportedException("The scenario item can not have an associated execution condition");

                // A leading '!' inverts the whole test, so "!Ready" is true when the Ready
                // property is false.
                if (condition.StartsWith("!"))
                {
                    negateCondition = true;
                    condition = condition.Substring(1);
                }

                if (scenario == null)
                    throw new ArgumentNullException("Scenario can not be null");
                if (scenario.Controller == null)
                    throw new ArgumentNullException("Scenario.Controller can not be null");

                Type controllerType = Scenario.Controller.GetType();        
                // Operators are tried in this order: " in ", "==", "!=", then a bare property
                // name. For "5 in Levels", the operand "5" is looked up in the expanded value of
                // the Levels property.
                if (condition.Contains(" in "))
                {
                    conditionType = ConditionType.Contains;
                    string[] p = condition.Split(new string[] { " in " }, StringSplitOptions.None);
                    operandValue = p[0];
                    this.condition = controllerType.GetProperty(p[1]);

                    if (this.condition == null)
                        throw new NotImplementedException(string.Format("The property '{0}' is not implemented in '{1}')", p[1], controllerType.Name));
                }
                else
                    if (condition.Contains("=="))
                    {
                        conditionType = ConditionType.Equals;
                        string[] p = condition.Split(new string[] { "==" }, StringSplitOptions.None);
                        this.condition = controllerType.GetProperty(p[0]);
                        operandValue = p[1];
                        if (this.condition == null)
                            throw new NotImplementedException(string.Format("The property '{0}' is not implemented in '{1}')", p[0], controllerType.Name));
                    }
                    else
                        if (condition.Contains("!="))
                        {
                            conditionType = ConditionType.Equals;
                            string[] p = condition.Split(new string[] { "!=" }, StringSplitOptions.None);
                            this.condition = controllerType.GetProperty(p[0]);
                            operandValue = p[1];
                            // '!=' is an Equals test with the negation toggled, so "!Mode!=3" ends
                            // up as a plain equality test against "3".
                            negateCondition = !negateCondition;
                            if (this.condition == null)
                                throw new NotImplementedException(string.Format("The property '{0}' is not implemented in '{1}')", p[0], controllerType.Name));
                        }
                        else
                        {
                            // A bare name must denote a bool property, because EvaluateCondition
                            // casts its value to bool.
                            conditionType = ConditionType.Bool;
                            this.condition = controllerType.GetProperty(condition);

                            if (this.condition == null)
                                throw new NotImplementedException(string.Format("The property '{0}' is not implemented in '{1}')", condition, controllerType.Name));
                        }
            }
        }

        /// <summary>
        /// This property determines the excecution condition of this scenario item
        /// </summary>
        public PropertyInfo Condition
        {
            get { return condition; }
        }

        /// <summary>
        /// Reference to the scenario this item belongs to
        /// </summary>
        public Scenario Scenario
        {
            get { return scenario; }
        }

        public bool EvaluateCondition()
        {
            // Items without a condition always run.
            if (condition == null)
                return true;

            bool retVal = true; 
            switch (conditionType)
            {
                case ConditionType.None:
                    return true; 
                    
                case ConditionType.Equals:
                    object val = condition.GetValue(scenario.Controller, null);
                    if (val == null)
                        retVal = operandValue == null;
                    else
                        retVal = (val.ToString() == operandValue);
                    break;
                    
                case ConditionType.Contains:
                    // The property must hold a string such as "1-3,5", which expands to 1, 2, 3
                    // and 5 before the membership test.
                    retVal = ExpandInterval((string)condition.GetValue(scenario.Controller, null)).Contains(operandValue);
                    break;

                case ConditionType.Bool:
                    retVal = (bool)condition.GetValue(scenario.Controller, null);
                    break;
                    
                default:
                    throw new NotImplementedException("Unsupported condition type");
            }

            if (negateCondition)
                return !retVal;
            else
                return retVal;
        }

        /// <summary>
        /// Splits on commas and expands each "a-b" item into every integer from a to b inclusive,
        /// so "2-4,7" gives "2", "3", "4", "7". A range with a greater than b adds nothing, a
        /// non-numeric bound throws FormatException, and any other item is kept as written, spaces
        /// included.
        /// </summary>
        public static List<string> ExpandInterval(string itemsString)
        {
            List<string> items = new List<string>();
            foreach (string s in itemsString.Split(new char[] { ',' }))
            {
                if (s.Contains("-"))
                    for (int i = int.Parse(s.Split(new char[] { '-' })[0]); i <= int.Parse(s.Split(new char[] { '-' })[1]); i++)
                        items.Add(i.ToString());
                else
                    items.Add(s);
            }

            return items;
        }

        /// <summary>
        /// Does nothing here; subclasses override it with their own action.
        /// </summary>
        public virtual void Execute()
        {
        }
    }
}
