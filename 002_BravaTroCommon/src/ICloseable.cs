using System;

namespace BravaTro.Common
{
    /// <summary>
    /// A view of the main window that tells when it is done.
    /// </summary>
    public interface ICloseable
    {
        event EventHandler Closed;
    }
}
