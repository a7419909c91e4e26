using BravaTro.Common.SnapIn;

namespace BravaTro.Common
{
    /// <summary>
    /// One queued display action with its file name or snap-in.
    /// </summary>
    public class DisplayAction
    {
        public DisplayAction(DisplayActionEnum action)
        {
            Action = action;
        }

        public DisplayAction(DisplayActionEnum action, string parameter)
            : this(action)
        {
            Parameter = parameter;
        }

        public DisplayAction(DisplayActionEnum action, SnapInBase snapIn)
            : this(action)
        {
            SnapIn = snapIn;
        }

        public DisplayActionEnum Action { get; private set; }

        public string Parameter { get; private set; }

        public SnapInBase SnapIn { get; private set; }

        /// <summary>
        /// For the state log, e.g. "Play(Intro1.wmv)" or "SnapIn(TextSnapIn)".
        /// </summary>
        public override string ToString()
        {
            if (SnapIn != null)
                return Action + "(" + SnapIn.GetType().Name + ")";
            if (Parameter != null)
                return Action + "(" + Parameter + ")";
            return Action.ToString();
        }
    }
}
