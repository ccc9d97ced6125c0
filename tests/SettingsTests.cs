/*
 * Tests APPSettings, the settings object shared through its static Instance, and DataIntermediary,
 * the object shared between screens. Settings are saved to an XML file and read back, window
 * places and sizes are checked against the primary screen, and failed reads or saves must show a
 * dialog while leaving the shared settings in place. ShownTitle closes whatever window a call
 * opens and reports its title, so tests that show a message box or the version dialog finish on
 * their own.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace EnglishLearningMemo_XML {
    /// <summary>
    /// One class, so that the tests sharing APPSettings.Instance never run in parallel.
    /// </summary>
    public class SettingsTests {
        // Runs the call while a timer closes the window it opens; returns that window's title, or
        // null when none opened.
        private static string ShownTitle(Action call) {
            string title = null;
            // A Windows Forms timer ticks only while this thread pumps messages, such as in the
            // modal loop of a dialog the call opens. A call that opens nothing returns before any
            // tick, so the title stays null.
            using (Timer timer = new Timer { Interval = 200 }) {
                timer.Tick += (sender, e) => {
                    if (Application.OpenForms.Count > 0) {
                        title = Application.OpenForms[0].Text;
                        // Closing the window ends its modal loop, which lets the call return.
                        Application.OpenForms[0].Close();
                    }
                };
                timer.Start();
                call();
            }
            return title;
        }

        [Fact]
        public void SettingsAreKeptBetweenRuns() {
            string path = Path.GetTempFileName();
            APPSettings.Instance = new APPSettings {
                FORM_POS = new Point(100, 120), FORM_SIZE = new Size(800, 650), FORM_STATE = FormWindowState.Maximized,
                CONTINUE = true, SORT_BOOL = true, SORT_COLUMN = 3, SORT_DIRECTION = SortOrder.Descending,
                CELL_C = 4, CELL_R = 5, MENU_VISIBLE = true, CURRENT_DIRECTORY = "/home/memo", FILE_DIRECTORY = "/home/memo/files",
                SVoice = 1, SVol = 80, SPitch = -2
            };
            APPSettings.Instance.SaveToXMLFile(path);
            // Clearing the shared instance makes the values checked below come from the file, not
            // from the object that saved them.
            APPSettings.Instance = null;
            APPSettings.Instance.ReadFromXMLFile(path);

            APPSettings read = APPSettings.Instance;
            Assert.Equal(new Point(100, 120), read.FORM_POS);
            Assert.Equal(new Size(800, 650), read.FORM_SIZE);
            Assert.Equal(FormWindowState.Maximized, read.FORM_STATE);
            Assert.True(read.CONTINUE && read.SORT_BOOL && read.MENU_VISIBLE);
            Assert.Equal(3, read.SORT_COLUMN);
            Assert.Equal(SortOrder.Descending, read.SORT_DIRECTION);
            Assert.Equal(4, read.CELL_C);
            Assert.Equal(5, read.CELL_R);
            Assert.Equal("/home/memo", read.CURRENT_DIRECTORY);
            Assert.Equal("/home/memo/files", read.FILE_DIRECTORY);
            Assert.Equal(1, read.SVoice);
            Assert.Equal(80, read.SVol);
            Assert.Equal(-2, read.SPitch);
        }

        [Fact]
        public void WindowIsKeptReachable() {
            Rectangle screen = Screen.PrimaryScreen.Bounds;
            APPSettings settings = new APPSettings();
            // Both points lie one pixel past the limits on each axis: below zero, or beyond width
            // minus 50 and height minus 70. Each is replaced by (10, 10), not pulled to the
            // nearest edge.
            settings.FORM_POS = new Point(-1, screen.Height - 69);
            Assert.Equal(new Point(10, 10), settings.FORM_POS);
            settings.FORM_POS = new Point(screen.Width - 49, -1);
            Assert.Equal(new Point(10, 10), settings.FORM_POS);
            // An out-of-range value set first does not stop the next in-range one from being kept.
            settings.FORM_POS = new Point(5000, 5000);
            settings.FORM_POS = new Point(screen.Width - 50, screen.Height - 70);
            Assert.Equal(new Point(screen.Width - 50, screen.Height - 70), settings.FORM_POS);
            // 699 by 599 is one below the smallest size kept, so it is raised to 700 by 600.
            settings.FORM_SIZE = new Size(699, 599);
            Assert.Equal(new Size(700, 600), settings.FORM_SIZE);
        }

        [Fact]
        public void ErrorsShowTheirMessageAndKeepTheSettings() {
            // SORT_COLUMN 7 marks this object, so the test can see that a failed read leaves the
            // shared instance and its values in place.
            APPSettings settings = new APPSettings { SORT_COLUMN = 7 };
            APPSettings.Instance = settings;
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            string notSettings = Path.Combine(dir, "other.xml");
            File.WriteAllText(notSettings, "<Other />");

            // A missing file shows no window. A file whose root is not the settings element shows
            // the read error dialog.
            Assert.Null(ShownTitle(() => settings.ReadFromXMLFile(Path.Combine(dir, "missing.xml"))));
            Assert.Equal("config.Read Setting [ serializer ]", ShownTitle(() => settings.ReadFromXMLFile(notSettings)));
            Assert.Same(settings, APPSettings.Instance);
            Assert.Equal(7, APPSettings.Instance.SORT_COLUMN);
            // The folder "no" is never created, so the save fails.
            Assert.Equal("config.Save [ serializer ]", ShownTitle(() => settings.SaveToXMLFile(Path.Combine(dir, "no", "settings.xml"))));
        }

        [Fact]
        public void VersionInfoShowsItsDialog() {
            Assert.Equal("バージョン情報", ShownTitle(() => APPSettings.Instance.VersionInfo()));
            // A machine that reports none of the values still gets the dialog.
            Environment.SetEnvironmentVariable("WMI_ROOT", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            try {
                Assert.Equal("バージョン情報", ShownTitle(() => APPSettings.Instance.VersionInfo()));
            } finally {
                // Clearing it in finally sends later tests back to the machine's real files.
                Environment.SetEnvironmentVariable("WMI_ROOT", null);
            }
        }

        [Fact]
        public void TextIsHandedBetweenScreens() {
            // GetInstance hands back one shared object, so values set through one reference are
            // read through the next.
            DataIntermediary sent = DataIntermediary.GetInstance();
            sent.DataText = "apple";
            sent.ClumnName = "Word";
            sent.PageTitle = "Memo";
            sent.PageText = "An apple a day.";
            sent.TextMaxLength = 50;

            DataIntermediary received = DataIntermediary.GetInstance();
            Assert.Equal("apple", received.DataText);
            Assert.Equal("Word", received.ClumnName);
            Assert.Equal("Memo", received.PageTitle);
            Assert.Equal("An apple a day.", received.PageText);
            Assert.Equal(50, received.TextMaxLength);
        }
    }
}
