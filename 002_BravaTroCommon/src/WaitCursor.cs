/*
 * Shows the wait cursor on a control inside a using block: the constructor saves and replaces the
 * cursor, and Dispose restores the saved one.
 */
using System.Windows.Forms;

namespace BravaTro.Common
{
    public class WaitCursor : System.IDisposable
    {
        private Cursor oldCursor;
        private Control control;

        public WaitCursor(Control control)
        {
            this.oldCursor = control.Cursor;
            this.control = control;
            control.Cursor = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            this.control.Cursor = this.oldCursor;
        }
    }
}
