using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace BravaTro.Common
{ 
    /// <summary>
    /// Represents a step in a scenario (which is also a step). Steps can be infinetively nested
    /// </summary>
    public class Step : ScenarioItem
    {
        /// <summary>
        /// Parent of this step, can be null
        /// </summary>
        readonly Step parentStep;
        /// <summary>
        /// List of child steps
        /// </summary>
        readonly List<Step> steps = new List<Step>();
        /// <summary>
        /// List of buttons associated with this step
        /// </summary>
        readonly List<ControlButton> buttons = new List<ControlButton>();
        /// <summary>
        /// State of this scenario item
        /// </summary>
        StepState state = StepState.Undefined;
        /// <summary>
        /// Name of this step
        /// </summary>
        string name = "";
        /// <summary>
        /// Determines whether each step underneath this step in the scenario is executed in parallel (false) or one after another (true)
        /// </summary>
        readonly bool? isBlocking = null;

        /// <summary>
        /// A null parentStep is accepted only when this step is the Scenario itself; the base
        /// constructor enforces this.
        /// </summary>
        public Step(Step parentStep, string condition, string name, bool? isBlocking) :
            base(parentStep, condition)
        {
            this.name = name;            
            this.parentStep = parentStep;
            this.isBlocking = isBlocking;
        }
        

        public StepState State
        {
            get { return state; }
            set { state = value; }
        }

        /// <summary>
        /// List of steps underneath this step
        /// </summary>
        public List<Step> Steps
        {
            get { return steps; }
        }

        /// <summary>
        /// List of buttons associated to this step
        /// </summary>
        public List<ControlButton> Buttons
        {
            get { return buttons; }
        }

        public Step ParentStep
        {
            get { return parentStep; }
        }

        public bool IsBlocking
        {
            get 
            { 
                // An explicit value wins. Otherwise a step counts as blocking exactly when it has
                // at least one button.
                return isBlocking == null ? Buttons.Count > 0 : isBlocking.GetValueOrDefault(); 
            }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Returns the value of the SetText code step if any
        /// </summary>
        public virtual string GetText()
        {
            if (steps == null)
                return "";

            foreach (Step step in steps)
            {
                Code code = step as Code;
                if (code != null && code.Action != null && code.Action.Name == "SetText")
                    return code.GetText();
            }

            return "";
        }

        /// <summary>
        /// Empty hook for derived steps.
        /// </summary>
        public virtual void Validate()
        {
            
        }

        /// <summary>
        /// Empty hook for derived steps.
        /// </summary>
        public virtual void Executed()
        {

        }

        /// <summary>
        /// Never throws, so it can be used while reporting another error. Any failure is returned
        /// as text.
        /// </summary>
        public override string ToString()
        {
            try
            {
                int buttonCount = 0;
                if (buttons != null)
                    buttonCount = buttons.Count;

                int stepCount = 0;
                if (steps != null)
                    stepCount = steps.Count;

                string parentStepDescr = "<empty>";
                string grandParentStepDescr = "<empty>";
                if (ParentStep != null)
                {
                    // A step is described by its type and its index within its parent's Steps, for
                    // example "Step(2)". IndexOf gives -1 if this step is not in that list.
                    parentStepDescr = parentStep.GetType() + "(" + parentStep.Steps.IndexOf(this) + ")";

                    if (ParentStep.ParentStep != null)
                        grandParentStepDescr = parentStep.ParentStep.GetType() + "(" + parentStep.ParentStep.Steps.IndexOf(ParentStep) + ")";
                }
                return string.Format("[Type: {0}, name: {1}, state: {2}, buttons: {3}, steps: {4}, parentStep: {5}, grandParentStep: {6}]",
                    GetType(), name ?? "<empty>", state, buttonCount, stepCount, parentStepDescr, grandParentStepDescr);
            }
            catch (Exception exc)
            {
                return "Error in Step.ToString():" + exc;
            }
        }
    }
}
