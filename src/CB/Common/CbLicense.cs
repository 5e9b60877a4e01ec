/*
 * Holds a fixed private table of three license levels, each paired with two names; the private
 * constructor fills it once, and GetLicenses hands it out.
 */
namespace GALRANIA.Common {
    /// <summary>
    /// The license levels of the connector and the Kofax Express license levels that grant each.
    /// </summary>
    class CbLicense {
        private static readonly CbLicense[] m_Licenses = {
            new CbLicense(CbLicenseLevel.A, "Desktop", "Express Desktop"),
            new CbLicense(CbLicenseLevel.B, "Professional", "Express Professional"),
            new CbLicense(CbLicenseLevel.C, "Enterprise", "Express Enterprise")
        };

        internal readonly CbLicenseLevel Level;
        internal readonly string ExpressLevel1;
        internal readonly string ExpressLevel2;

        private CbLicense(CbLicenseLevel level, string expressLevel1, string expressLevel2) {
            Level = level;
            ExpressLevel1 = expressLevel1;
            ExpressLevel2 = expressLevel2;
        }

        /// <summary>
        /// Returns the shared array itself, not a copy, so an element a caller writes into it is
        /// seen by every later call.
        /// </summary>
        internal static CbLicense[] GetLicenses() {
            return m_Licenses;
        }
    }
}
