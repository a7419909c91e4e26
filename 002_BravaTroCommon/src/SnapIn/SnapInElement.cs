using System;
using System.Collections.Generic;
using System.Xml;
using BravaTro.Common.Service;
using BravaTro.RemoteClient.Interview;

namespace BravaTro.Common.SnapIn
{
    /// <summary>
    /// The &lt;SnapIn codebehind="..."&gt; step: shows a new instance of the named snap-in. The
    /// snap-in itself moves the scenario on through its controller.
    /// </summary>
    public class SnapInElement : Step
    {
        private readonly Type snapInType;
        private readonly XmlNode node;

        /// <summary>
        /// codebehind must name a SnapInBase with a public parameterless constructor; it is
        /// checked while the scenario loads.
        /// </summary>
        public SnapInElement(Step parentStep, string condition, string name, bool? isBlocking, string codebehind, XmlNode node)
            : base(parentStep, condition, name, isBlocking)
        {
            this.node = node;
            snapInType = Type.GetType(codebehind);
            if (snapInType == null || !typeof(SnapInBase).IsAssignableFrom(snapInType))
            {
                throw new TypeLoadException("Could not find snap-in type '" + codebehind + "'");
            }
        }

        public XmlNode Node
        {
            get { return node; }
        }

        public override void Execute()
        {
            Scenario.ControlForm.SetButtons(new List<ControlButton>());
            SnapInBase snapIn = (SnapInBase)Activator.CreateInstance(snapInType);
            snapIn.Controller = Scenario.Controller as RemoteInterviewController;
            snapIn.Service = new MKService();
            Scenario.DisplayForm.EnqueueAction(DisplayActionEnum.SnapIn, snapIn);
            if (Buttons.Count > 0)
            {
                Scenario.ControlForm.SetButtons(Buttons);
            }
        }
    }
}
