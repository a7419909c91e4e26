/*
 * Describes a button shown with a scenario step and binds it, by reflection on the scenario's
 * controller, either to a parameterless method or to a property set to a fixed value. The
 * constructor parses the action string and throws as soon as the image, the parent chain or the
 * controller member is missing. Execute later applies the bound member to that controller, and
 * only property actions also abort the display and advance the scenario.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;

namespace BravaTro.Common
{
    /// <summary>
    /// Represents a possibility to display a button along with the message
    /// </summary>
    public class ControlButton : ScenarioItem
    {
        /// <summary>
        /// Parsed value written by a property action; it stays null for method actions.
        /// </summary>
        object actionParam;

        readonly MemberInfo action;

        readonly string text = "";
        readonly string image = "";

        public ControlButton(Step parentStep, string condition, string text, string image, string action)
            : base(parentStep, condition)
        {
            this.text = text;
            this.image = image;

            // The image name must be a key of ResourceHelper.Images, so a button cannot be built
            // with an unknown picture.
            if (!ResourceHelper.Images.ContainsKey(image))
                throw new FileNotFoundException("Button image file not found", image);
            if (string.IsNullOrEmpty(action))
                throw new ArgumentNullException("'action' can not be null or empty");
            if (parentStep == null)
                throw new ArgumentNullException("parentStep can not be null");
            if (parentStep.Scenario == null)
                throw new ArgumentNullException("parentStep.Scenario can not be null");
            if (parentStep.Scenario.Controller == null)
                throw new ArgumentNullException("parentStep.Scenario.Controller can not be null");

            Type controllerType = parentStep.Scenario.Controller.GetType();
            // An '=' marks a property assignment, for example "Volume=5", which gives propName
            // "Volume" and propValue "5".
            if (action.Contains("="))
            {
                string[] p = action.Split(new char[] { '=' });
                string propName = p[0];
                string propValue = p[1];

                this.action = controllerType.GetProperty(propName);

                if (this.action == null)
                    throw new NotImplementedException(string.Format("The property '{0}' is not implemented in '{1}')", propName, controllerType.Name));
                // The literal is converted once here, so a malformed int or bool fails while
                // loading rather than on click. Any property type other than int, bool or string
                // is rejected.
                if ((this.action as PropertyInfo).PropertyType == typeof(int))
                    this.actionParam = int.Parse(propValue);
                else if ((this.action as PropertyInfo).PropertyType == typeof(bool))
                    this.actionParam = bool.Parse(propValue);
                else if ((this.action as PropertyInfo).PropertyType == typeof(string))
                    this.actionParam = propValue;
                else
                    throw new NotSupportedException(string.Format("The property type {0} is not supported by the 'action' attribute", (this.action as PropertyInfo).PropertyType.Name));
            }
            else
            {
                // Without '=', the whole string is a method name looked up among the controller
                // type's public methods.
                this.action = controllerType.GetMethod(action);

                if (this.action == null)
                    throw new NotImplementedException(string.Format("The method '{0}' is not implemented in '{1}')", action, controllerType.Name));
            }
        }

        public string Text
        {
            get { return text; }
        }

        public string Image
        {
            get { return image; }
        }

        /// <summary>
        /// This member executes when the user presses this button
        /// </summary>
        public MemberInfo Action
        {
            get
            {
                return action;
            }
        }

        /// <summary>
        /// Executed when the user clicks this button
        /// </summary>
        public override void Execute()
        {
            // Methods get an empty argument array, so the bound method must take no parameters,
            // and the scenario is not advanced here.
            if (action is MethodInfo)
                (action as MethodInfo).Invoke(Scenario.Controller, new object[] { });

            if (action is PropertyInfo)
            {
                (action as PropertyInfo).SetValue(Scenario.Controller, actionParam, null);
                // The property is set before the display is aborted and the next step runs, so
                // that step already sees the new value.
                Scenario.DisplayForm.EnqueueAction(DisplayActionEnum.Abort);
                Scenario.ExecuteNextStep();
            }
        }        
    }
}
