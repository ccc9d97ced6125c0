/*
 * Keeps window and UI settings in one lazily created shared APPSettings instance, writes it to and
 * reads it from XML with XmlSerializer, and shows a system information dialog built from WMI
 * queries. ReadFromXMLFile swaps the static instance for a new object rather than filling the one
 * it is called on, so callers must read Instance again after loading. SaveToXMLFile always writes
 * Instance, whatever object it is called on. DataIntermediary is a second lazily created singleton
 * holding shared strings and a length.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace EnglishLearningMemo_XML {
    public class APPSettings {
        private Point _FORM_POS;
        /// <summary>
        /// XmlSerializer goes through this setter while loading, so positions read from the file
        /// are clamped too.
        /// </summary>
        public Point FORM_POS {
            get {
                // The getter also corrects the stored field, so a value set before the screen
                // changed is pulled back on screen. For example, on a 1920-wide screen an X of
                // 1900 is above 1870 and becomes 10.
                if (_FORM_POS.X < 0 || _FORM_POS.X > Screen.PrimaryScreen.Bounds.Width - 50) {
                    _FORM_POS.X = 10;
                }
                if (_FORM_POS.Y < 0 || _FORM_POS.Y > Screen.PrimaryScreen.Bounds.Height - 70) {
                    _FORM_POS.Y = 10;
                }
                return _FORM_POS;
            }
            set {
                // Point is a struct, so changing value here only alters the local copy stored on
                // the next line.
                if (value.X < 0 || value.X > Screen.PrimaryScreen.Bounds.Width - 50) {
                    value.X = 10;
                }
                if (value.Y < 0 || value.Y > Screen.PrimaryScreen.Bounds.Height - 70) {
                    value.Y = 10;
                }
                _FORM_POS = value;
            }
        }
        private System.Drawing.Size _FORM_SIZE;
        public System.Drawing.Size FORM_SIZE {
            get {
                // Enforces a 700 by 600 minimum. A never-set Size of 0 by 0 reads back as 700 by
                // 600.
                if (_FORM_SIZE.Width < 700) {
                    _FORM_SIZE.Width = 700;
                }
                if (_FORM_SIZE.Height < 600) {
                    _FORM_SIZE.Height = 600;
                }
                return _FORM_SIZE;
            }
            set {
                if (value.Width < 700) {
                    value.Width = 700;
                }
                if (value.Height < 600) {
                    value.Height = 600;
                }
                _FORM_SIZE = value;
            }
        }
        public FormWindowState FORM_STATE {
            get;
            set;
        }
        public bool CONTINUE {
            get;
            set;
        }
        public bool SORT_BOOL {
            get;
            set;
        }
        public int SORT_COLUMN {
            get;
            set;
        }
        public SortOrder SORT_DIRECTION {
            get;
            set;
        }
        public int CELL_C {
            get;
            set;
        }
        public int CELL_R {
            get;
            set;
        }
        public bool MENU_VISIBLE {
            get;
            set;
        }
        public string CURRENT_DIRECTORY {
            get;
            set;
        }
        public string FILE_DIRECTORY {
            get;
            set;
        }
        public int SVoice {
            get;
            set;
        }
        public int SVol {
            get;
            set;
        }
        public int SPitch {
            get;
            set;
        }
        private readonly string _CURRENT_DIRECTORY = String.Empty;
        private readonly string _FILE_NAME = String.Empty;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to build the object it fills.
        /// </summary>
        public APPSettings() {
        }

        private static APPSettings _instance;
        public static APPSettings Instance {
            get {
                // Created on first access with default values. Reading Instance after a failed or
                // null load therefore gives defaults instead of null.
                if (_instance == null) {
                    _instance = new APPSettings();
                }
                return _instance;
            }
            // Lets a caller swap in a whole settings object, as ReadFromXMLFile does through the
            // field.
            set => _instance = value;
        }

        public void VersionInfo() {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("「英語学習メモ(EGM)」" + Environment.NewLine + Application.ProductName + " : Version _ " + Application.ProductVersion + Environment.NewLine + "\r\n");
            sb.Append("実行ファイル : " + Application.ExecutablePath + Environment.NewLine + Environment.NewLine);
            System.Management.ManagementClass mcOs = new System.Management.ManagementClass("Win32_OperatingSystem");
            System.Management.ManagementObjectCollection mocOs = mcOs.GetInstances();
            String strOs = "";
            String strMemory = "";
            // If WMI returns more than one OS entry, only the last one's caption and memory are
            // kept.
            foreach (System.Management.ManagementObject mo in mocOs) {
                strMemory = "物理メモリ合計 : " + mo["TotalVisibleMemorySize"]?.ToString() + " KB";
                strOs = ("OS : " + mo["Caption"]);
            }
            sb.Append(strOs + " / ");
            if (Environment.Is64BitOperatingSystem) {
                sb.Append("64bit OS" + " / ");
            } else { sb.Append("32bit OS" + " / "); }
            if (Environment.Is64BitProcess) {
                sb.Append("64bit プロセス" + Environment.NewLine);
            } else { sb.Append("32bit プロセス" + Environment.NewLine); }
            sb.Append("カルチャ情報（入力言語） : " + Application.CurrentInputLanguage.Culture.NativeName + Environment.NewLine);
            sb.Append("ログオンしている人のユーザー名 : " + Environment.UserName.ToString() + Environment.NewLine);
            sb.Append(".NET Framework（現在）: " + System.Runtime.InteropServices.RuntimeEnvironment.GetSystemVersion() + Environment.NewLine);
            System.Management.ManagementObjectSearcher SystemMOS = new System.Management.ManagementObjectSearcher("SELECT * FROM Win32_ComputerSystemProduct ");
            System.Management.ManagementObjectCollection SystemMOC = SystemMOS.Get();
            foreach (System.Management.ManagementObject SystemMO in SystemMOC) {
                sb.Append("PC : " + SystemMO["Vendor"]?.ToString() + " / " + SystemMO["Name"]?.ToString() + " / " + SystemMO["IdentifyingNumber"]?.ToString() + "\r\n");
            }
            System.Management.ManagementClass CPU = new System.Management.ManagementClass("Win32_Processor");
            System.Management.ManagementObjectCollection CPUoc = CPU.GetInstances();
            foreach (System.Management.ManagementObject CPU_o in CPUoc) {
                sb.Append("CPU : " + CPU_o["Name"]?.ToString() + "\r\n");
            }
            // Memory was gathered with the OS data but goes last in the text, after the PC and CPU
            // lines.
            sb.Append(strMemory);
            // The WMI collections and classes are disposed only after all the text has been built.
            CPUoc.Dispose();
            CPU.Dispose();
            SystemMOC.Dispose();
            SystemMOS.Dispose();
            mocOs.Dispose();
            mcOs.Dispose();
            MessageBox.Show(sb.ToString(), "バージョン情報");
        }
        public void ReadFromXMLFile(string SETTING_FILE_DIR) {
            // A missing file is not an error. The current instance stays as it is, so defaults
            // remain on first run.
            if (File.Exists(SETTING_FILE_DIR)) {
                try {
                    using (FileStream fs = new FileStream(SETTING_FILE_DIR, FileMode.Open)) {
                        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(APPSettings));
                        // Replaces the shared instance, not this object. If the cast gives null,
                        // the next Instance read creates fresh defaults.
                        _instance = serializer.Deserialize(fs) as APPSettings;
                    }
                } catch (Exception ex) {
                    // On any read or parse failure the previous instance is kept and only a
                    // message box reports it.
                    MessageBox.Show(ex.Message + "\r\n" + ex.InnerException, "config.Read Setting [ serializer ]", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }
        public void SaveToXMLFile(string SETTING_FILE_DIR) {
            try {
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(APPSettings));
                // The false argument overwrites any existing file instead of appending, and the
                // text is written as UTF-8.
                using (StreamWriter sw = new StreamWriter(SETTING_FILE_DIR, false, System.Text.Encoding.UTF8)) {
                    // Serializes the shared Instance, not this, so saving from a stale copy still
                    // writes the current settings.
                    serializer.Serialize(sw, Instance);
                }
            } catch (Exception ex) {
                MessageBox.Show(ex.Message + "\r\n" + ex.InnerException, "config.Save [ serializer ]", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
    /// <summary>
    /// Singleton with a private constructor, reachable only through GetInstance. Its public fields
    /// start empty, and TextMaxLength starts at zero until code assigns it.
    /// </summary>
    internal class DataIntermediary {
        private static DataIntermediary _DataIntermediary;

        public string DataText = String.Empty;
        public string ClumnName = String.Empty;
        public string PageTitle = String.Empty;
        public string PageText = String.Empty;
        public int TextMaxLength;
        private DataIntermediary() {
        }
        public static DataIntermediary GetInstance() {
            // Created on the first call. Every later call returns the same object, so values set
            // by one caller are seen by all.
            if (_DataIntermediary == null) {
                _DataIntermediary = new DataIntermediary();
            }
            return _DataIntermediary;
        }
    }
}
