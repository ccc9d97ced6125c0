using System;
using System.Drawing;
using System.Windows.Forms;

namespace EnglishLearningMemo_XML {
    /// <summary>
    /// Example of the settings in use: the window opens where it was closed last time, and its
    /// button shows the version information.
    /// </summary>
    internal static class Program {
        [STAThread]
        private static void Main(string[] args) {
            string path = args.Length > 0 ? args[0] : "settings.xml";
            APPSettings.Instance.ReadFromXMLFile(path);
            Form form = new Form {
                StartPosition = FormStartPosition.Manual,
                Location = APPSettings.Instance.FORM_POS,
                Size = APPSettings.Instance.FORM_SIZE,
                WindowState = APPSettings.Instance.FORM_STATE
            };
            Button button = new Button { Text = "バージョン情報", AutoSize = true };
            button.Click += (sender, e) => APPSettings.Instance.VersionInfo();
            form.Controls.Add(button);
            form.FormClosing += (sender, e) => {
                // The normal window's place and size, also when it closes maximized or minimized.
                Rectangle bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
                APPSettings.Instance.FORM_POS = bounds.Location;
                APPSettings.Instance.FORM_SIZE = bounds.Size;
                APPSettings.Instance.FORM_STATE = form.WindowState;
                APPSettings.Instance.SaveToXMLFile(path);
            };
            Application.Run(form);
        }
    }
}
