using System;

namespace BravaTro.Common
{
    /// <summary>
    /// Stops the upload. AllowContinue tells whether the work may continue later (a suspend: the
    /// files and the startup link are kept) or not (an abort or a final failure: they are removed).
    /// </summary>
    public class AbortException : Exception
    {
        public bool AllowContinue { get; private set; }

        public AbortException(bool allowContinue)
            : this(allowContinue, allowContinue ? "A feltöltés felfüggesztve." : "A feltöltés megszakítva.")
        {
        }

        public AbortException(bool allowContinue, string message)
            : base(message)
        {
            AllowContinue = allowContinue;
        }
    }
}
