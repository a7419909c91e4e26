using System;
using System.Windows.Forms;

namespace BravaTro.RemoteClient.Wizard
{
    /// <summary>
    /// Fills a device picker: the saved device stays selected while it is listed, otherwise the
    /// first device is taken. Every choice is passed to the setter (the page saves it in Settings).
    /// </summary>
    static class DeviceList
    {
        public static void Fill(ComboBox box, string[] devices, string saved, Action<string> choose)
        {
            box.Items.AddRange(devices);
            int index = Array.IndexOf(devices, saved);
            box.SelectedIndex = index >= 0 ? index : (devices.Length > 0 ? 0 : -1);
            if (box.SelectedItem != null)
                choose((string)box.SelectedItem);
            box.SelectedIndexChanged += delegate
            {
                if (box.SelectedItem != null)
                    choose((string)box.SelectedItem);
            };
        }
    }
}
