using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using GALRANIA.Common.Kofax;

namespace GALRANIA.Common {
    static class Utilities {
        internal static string ComputerName {
            get { return Environment.MachineName; }
        }

        internal static Color BackgroundColor {
            get { return SystemColors.Control; }
        }

        /// <summary>
        /// A stable id of this computer, derived from its name: the first 8 bytes of its SHA-1 in hex.
        /// </summary>
        internal static string ComputerId() {
            using (var sha1 = SHA1.Create()) {
                byte[] hash = sha1.ComputeHash(Encoding.UTF8.GetBytes(ComputerName.ToUpperInvariant()));
                return BitConverter.ToString(hash, 0, 8).Replace("-", string.Empty);
            }
        }

        internal static string GetAssemblyVersion(Type type) {
            return type.Assembly.GetName().Version.ToString();
        }

        internal static void CreateDirectory(string path) {
            Directory.CreateDirectory(path);
        }

        /// <summary>
        /// Appends a dated entry to the connector's log file in the system's temp folder; data, the
        /// host object, may be null.
        /// </summary>
        internal static void Log(object data, string title, string where, Exception exception) {
            string logFileName = Path.Combine(Path.GetTempPath(), Assembly.GetExecutingAssembly().GetName().Name + ".log");
            File.AppendAllText(logFileName, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} - {2}{3}{4}{3}", DateTime.Now, title, where, Environment.NewLine, exception));
        }

        /// <summary>
        /// The level that counts for the calling host: none when the host is not installed, else the
        /// connector's level where it is an evaluation or reaches the host's own level.
        /// </summary>
        internal static CbLicenseLevel GetLicenseLevel(CbLicenseLevel level, KfxApplication caller) {
            KfxLicenseInfo host;
            switch (caller) {
                case KfxApplication.Express: host = new KfxLicenseInfoExpress(); break;
                case KfxApplication.TotalAgility: host = new KfxLicenseInfoTotalAgility(); break;
                default: host = new KfxLicenseInfoCaptureV2(); break;
            }

            if (!host.Installed) {
                return CbLicenseLevel.None;
            }
            return CbLicenseLevel.Eval == level || level >= host.LicenseLevel ? level : CbLicenseLevel.None;
        }
    }

    static class StringExtensions {
        /// <summary>
        /// Keeps letters and digits only, e.g. "PC-01.lan" gives "PC01lan".
        /// </summary>
        internal static string ToAlphaNum(this string text) {
            return new string(text.Where(char.IsLetterOrDigit).ToArray());
        }
    }
}
