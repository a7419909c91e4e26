/*
 * Bit-flag set of wizard navigation buttons; values combine with |, e.g. Prev | Next is 3.
 */
using System;
using System.Windows.Forms;
using BravaTro.Common;
using BravaTro.Common.Service;
using BravaTro.RemoteClient.Interview;

namespace BravaTro.RemoteClient.Wizard
{
    [Flags]
    public enum WizardButton
    {
        Prev = 1,
        Next = 2,
        Cancel = 4,
        Finish = 8,
        None = 0
    }
}
