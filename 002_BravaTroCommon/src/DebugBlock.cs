using System;

namespace BravaTro.Common
{
    /// <summary>
    /// Logs entering a block on creation and leaving it on Dispose: using (new DebugBlock("...")).
    /// </summary>
    public sealed class DebugBlock : IDisposable
    {
        readonly string name;

        public DebugBlock(string name)
        {
            this.name = name;
            StatusMonitor.WriteLine("Enter " + name);
        }

        public void Dispose()
        {
            StatusMonitor.WriteLine("Leave " + name);
        }
    }
}
