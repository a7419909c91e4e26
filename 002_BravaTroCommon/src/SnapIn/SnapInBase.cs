using System.Windows.Forms;
using BravaTro.Common.Service;
using BravaTro.RemoteClient.Interview;

namespace BravaTro.Common.SnapIn
{
    /// <summary>
    /// A control that the interview host shows in place of a video. The SnapIn step hands it the
    /// scenario's controller and a service proxy before it is shown.
    /// </summary>
    public class SnapInBase : UserControl
    {
        public RemoteInterviewController Controller { get; set; }

        public MKService Service { get; set; }

        /// <summary>
        /// Called by the host once the snap-in is on screen.
        /// </summary>
        public virtual void Activate()
        {
        }

        /// <summary>
        /// Called by the host before the snap-in is removed.
        /// </summary>
        public virtual void DeActivate()
        {
        }

        /// <summary>
        /// A full-screen snap-in covers the whole host, status bar included.
        /// </summary>
        public virtual bool IsFullScreen
        {
            get { return false; }
        }
    }
}
