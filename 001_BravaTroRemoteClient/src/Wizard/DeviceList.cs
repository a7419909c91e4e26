using System;
using System.Drawing;
using System.Windows.Forms;

namespace BravaTro.RemoteClient.Wizard
{
    /// <summary>
    /// Fills a device picker: the saved device stays selected while it is listed, otherwise the
    /// first device is taken. Every choice is passed to the setter (the page saves it in Settings).
    /// </summary>
    static class DeviceList
    {
        /// <summary>
        /// The drop-down list of a setup page at the given place.
        /// </summary>
        public static ComboBox Create(Point location, Color foreColor)
        {
            ComboBox box = new ComboBox();
            box.DropDownStyle = ComboBoxStyle.DropDownList;
            box.ForeColor = foreColor;
            box.Location = location;
            box.Name = "cbDevices";
            box.Size = new Size(420, 30);
            return box;
        }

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
