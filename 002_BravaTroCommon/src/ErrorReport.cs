/*
 * Routes info, warning and error messages to a dialog that asks the user whether to send a report.
 * On OK the message goes to MKService.InsertError, and a message box then confirms success or
 * shows the exception text. WriteInfo called with exactly "." writes a dot to the console instead
 * of showing a dialog. The overloads that take an Exception append its ToString text on a new
 * line.
 */
using System;
using BravaTro.Common.Service;
using System.Windows.Forms;
using BravaTro.Common.GUI;

namespace BravaTro.Common
{
    public static class ErrorReport
    {
        static void WriteToLog(string type, string message)
        {
            // Nothing is sent unless the dialog returns OK; any other result drops the message.
            if (DialogResult.OK == SendErrorDialog.ShowDialog(message))
            {
                try
                {
                    MKService mks = new MKService();
                    // Only the message text varies; the other arguments are fixed as 0, an empty
                    // string and an empty byte array.
                    mks.InsertError(message, 0, "", new byte[] { });
                    MessageBox.Show("Hibajelentés elküldve");
                }
                catch (Exception ex)
                {
                    // A send failure is not rethrown; the full exception is shown so the user can
                    // pass it on by hand.
                    MessageBox.Show("Hibajelentés küldése sikertelen. Kérem, juttassa el a " +
                        "lenti hibaüzenetet a szoftver készítõinek!" + Environment.NewLine + Environment.NewLine + ex.ToString());
                }
            }
        }

        public static void WriteInfo(string message)
        {
            if (message == ".")
                Console.Write(".");
            else
                WriteToLog("Info", message);
        }

        public static void WriteWarning(string message)
        {
            WriteToLog("Warning", message);
        }

        public static void WriteWarning(string message, Exception exc)
        {
            WriteToLog("Warning", message + Environment.NewLine + exc);
        }

        public static void WriteError(string message)
        {
            WriteToLog("Error", message);   
        }

        public static void WriteError(string message, Exception exc)
        {
            WriteToLog("Error", message + Environment.NewLine + exc);
        }
    }
}
