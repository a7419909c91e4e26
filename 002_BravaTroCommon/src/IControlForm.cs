using System.Collections.Generic;

namespace BravaTro.Common
{
    /// <summary>
    /// Shows the buttons of the active step; an empty list clears them.
    /// </summary>
    public interface IControlForm
    {
        void SetButtons(List<ControlButton> controlButtons);
    }
}
