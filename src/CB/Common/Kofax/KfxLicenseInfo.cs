/*
 * Detects whether a Kofax host product is installed on this machine and which license level
 * applies to it. The abstract base exposes the application, an installed flag, a serial number and
 * a level. Each subclass works these out once in its constructor and keeps them in readonly
 * fields. The old Capture and TotalAgility variants probe the local-machine registry; when the
 * product is found they report this computer's id as the serial and level K. The Express variant
 * reads its license manager XML file and maps the level through CbLicense. Any detection that
 * fails leaves the defaults: not installed, an empty serial and level None.
 */
using System;
using System.Xml;
using Microsoft.Win32;

namespace GALRANIA.Common.Kofax {
    /// <summary>
    /// Every property is get-only, and subclasses fix the values at construction, so reading a
    /// property never repeats the detection.
    /// </summary>
    abstract class KfxLicenseInfo {
        internal abstract KfxApplication Application { get; }
        internal abstract bool Installed { get; }
        internal abstract string SerialNumber { get; }
        internal abstract CbLicenseLevel LicenseLevel { get; }
    }

    class KfxLicenseInfoCaptureV2 : KfxLicenseInfo {
        private readonly bool m_Installed;
        private readonly string m_SerialNumber;
        private readonly CbLicenseLevel m_LicenseLevel;

        /// <summary>
        /// This class always reports OldCapture, whatever Capture version is installed.
        /// </summary>
        internal override KfxApplication Application { get { return KfxApplication.OldCapture; } }
        internal override bool Installed { get { return m_Installed; } }
        internal override string SerialNumber { get { return m_SerialNumber; } }
        internal override CbLicenseLevel LicenseLevel { get { return m_LicenseLevel; } }

        internal KfxLicenseInfoCaptureV2() {
            // init
            m_Installed = false;
            m_SerialNumber = string.Empty;
            m_LicenseLevel = CbLicenseLevel.None;

            if (IsCaptureInstalled()) {
                m_Installed = true; // counts for all production levels (has serial number) and eval (no serial number)
                m_SerialNumber = Utilities.ComputerId();
                m_LicenseLevel = CbLicenseLevel.K; // mass production
            }
        }

        /// <summary>
        /// Returns true only when the Ascent Capture key exists under HKLM and has an
        /// InstallLocation value. The content of the value is not checked, so an empty string still
        /// counts as installed.
        /// </summary>
        private static bool IsCaptureInstalled()
        {
            using (var installPathKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Kofax Image Products\Ascent Capture"))
            {
                if (installPathKey != null)
                {
                    object installPath = installPathKey.GetValue("InstallLocation");
                    if (installPath != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    /// <summary>
    /// manages licensing for Kofax Express
    /// </summary>
    class KfxLicenseInfoExpress : KfxLicenseInfo {
        private readonly bool m_Installed;
        private readonly string m_SerialNumber;
        private readonly CbLicenseLevel m_LicenseLevel;

        internal override KfxApplication Application { get { return KfxApplication.Express; } }
        internal override bool Installed { get { return m_Installed; } }
        internal override string SerialNumber { get { return m_SerialNumber; } }
        internal override CbLicenseLevel LicenseLevel { get { return m_LicenseLevel; } }

        internal KfxLicenseInfoExpress() {
            // init
            m_Installed = false;
            m_SerialNumber = string.Empty;
            m_LicenseLevel = CbLicenseLevel.None;

            // everything's fine (Kofax Express is installed with an activated license)
            try {
                // When the file is absent nothing changes, and the product is reported as not
                // installed.
                string licensingPath = System.IO.Path.Combine(
                    System.IO.Path.Combine(
                        System.IO.Path.Combine(
                            Environment.GetFolderPath(
                                Environment.SpecialFolder.CommonApplicationData
                            ), "Kofax"
                        ), "Kofax Express Licensing"), "KofaxLicenseManager.xml");

                if (System.IO.File.Exists(licensingPath)) {
                    var xml = new XmlDocument();
                    xml.Load(licensingPath);

                    // lookup 
                    var kofaxLicenseManger = xml.DocumentElement.SelectSingleNode("KofaxLicenseManager");
                    // A missing node makes SelectSingleNode return null, so the next access
                    // throws, and a non-numeric Version makes Convert.ToInt32 throw. In both cases
                    // the catch below leaves Installed false, because Installed is set only after
                    // every value has been read.
                    var version = Convert.ToInt32(kofaxLicenseManger.SelectSingleNode("Version").InnerText);
                    var currentLicense = kofaxLicenseManger.SelectSingleNode("Members/CurrentLicense/Members");
                    var serialNumber = currentLicense.SelectSingleNode("SerialNumber").InnerText;
                    var licenseLevel = currentLicense.SelectSingleNode("LicenseLevel").InnerText;
                    var licenseState = currentLicense.SelectSingleNode("LicenseState").InnerText;
                    var productVersion = currentLicense.SelectSingleNode("ProductVersion").InnerText;

                    // Installed is set for any readable license file, even one that is not
                    // activated. Serial and level stay empty and None unless the checks below
                    // pass.
                    m_Installed = true;
                    // Only an activated license (state compared case-insensitively) with a product
                    // version of 3.x, but not 3.00.x, is mapped. For example, "3.10.0" qualifies
                    // while "3.00.5" and "4.0" do not.
                    if (string.Compare(licenseState, "Activated", true) == 0 && productVersion.StartsWith("3.") && !productVersion.StartsWith("3.00.")) {
                        // Each CbLicense whose first or second Express level string equals the
                        // file's level overwrites the result. The loop never stops early, so the
                        // last match wins, and no match leaves None.
                        foreach (CbLicense l in CbLicense.GetLicenses()) {
                            if (licenseLevel == l.ExpressLevel1 || licenseLevel == l.ExpressLevel2) {
                                m_SerialNumber = serialNumber;
                                m_LicenseLevel = l.Level;
                            }
                        }
                    }
                }
            } catch (Exception) {
                // ignored
            }
        }
    }

    /// <summary>manages licensing for Kofax TotalAgility</summary>
    class KfxLicenseInfoTotalAgility : KfxLicenseInfo {
        private readonly bool m_Installed;
        private readonly string m_SerialNumber;
        private readonly CbLicenseLevel m_LicenseLevel;

        internal override KfxApplication Application { get { return KfxApplication.TotalAgility; } }
        internal override bool Installed { get { return m_Installed; } }
        internal override string SerialNumber { get { return m_SerialNumber; } }
        internal override CbLicenseLevel LicenseLevel { get { return m_LicenseLevel; } }

        internal KfxLicenseInfoTotalAgility() {
            // init
            m_Installed = false;
            m_SerialNumber = string.Empty;
            m_LicenseLevel = CbLicenseLevel.None;

            // Uses the same probe-then-default scheme as the Capture variant, but with its own
            // registry test.
            if (IsTotalAgilityInstalled()) {
                m_Installed = true; // counts for all production levels (has serial number) and eval (no serial number)
                m_SerialNumber = Utilities.ComputerId();
                m_LicenseLevel = CbLicenseLevel.K; // mass production
            }
        }


        /// <summary>
        /// Looks under HKLM for the Ascent Capture 3.0 key and an ExePath string value containing
        /// "TotalAgility" (case-sensitive). A missing key, a non-string value or any other path
        /// yields false.
        /// </summary>
        private static bool IsTotalAgilityInstalled() {
            using (RegistryKey installPathKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Kofax Image Products\Ascent Capture\3.0")) {
                if (installPathKey != null) {
                    string exePath = installPathKey.GetValue("ExePath") as string;
                    if (exePath != null && -1 != exePath.IndexOf("TotalAgility")) {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
