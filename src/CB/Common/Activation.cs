using System;
using LicenseServer;

namespace GALRANIA.Common {
    /// <summary>
    /// The connector's activation on this computer, as the licence server answers for it.
    /// </summary>
    class Activation {
        internal enum Status {
            Demonstration,
            Production,
            Expiring,
            Expired
        }

        internal static event EventHandler Activated;
        internal static event EventHandler Deactivated;

        private readonly ExporterInfo m_Exporter;

        internal CbLicenseLevel LicenseLevel { get; private set; }
        internal DateTime ExpirationDate { get; private set; }
        internal string Message { get; private set; }

        /// <summary>
        /// Without an activation the level is None and the message tells why.
        /// </summary>
        internal Activation(ExporterInfo exporter) {
            m_Exporter = exporter;
            Take(LicenseServerClient.Query(exporter.Id, Utilities.ComputerId()));
        }

        /// <summary>
        /// Only an evaluation license expires.
        /// </summary>
        internal bool IsExpired {
            get { return CbLicenseLevel.Eval == LicenseLevel && ExpirationDate < DateTime.Today; }
        }

        internal Status GetStatus(CbLicenseLevel level) {
            if (CbLicenseLevel.None == level) {
                return Status.Demonstration;
            }
            if (CbLicenseLevel.Eval == level) {
                return IsExpired ? Status.Expired : Status.Expiring;
            }
            return Status.Production;
        }

        /// <returns>whether the server activated the connector; Activated is raised then</returns>
        internal bool Activate(string serialNumber) {
            bool granted = Take(LicenseServerClient.Activate(m_Exporter.Id, Utilities.ComputerId(), serialNumber));
            if (granted && Activated != null) {
                Activated(this, EventArgs.Empty);
            }
            return granted;
        }

        /// <returns>whether the server deactivated the connector (its answer's level is None then);
        /// Deactivated is raised then</returns>
        internal bool Deactivate() {
            bool granted = Take(LicenseServerClient.Deactivate(m_Exporter.Id, Utilities.ComputerId()));
            if (granted && Deactivated != null) {
                Deactivated(this, EventArgs.Empty);
            }
            return granted;
        }

        private bool Take(LicenseAnswer answer) {
            Message = answer.Message;
            if (answer.Granted) {
                LicenseLevel = (CbLicenseLevel)Enum.Parse(typeof(CbLicenseLevel), answer.Level);
                ExpirationDate = answer.ExpirationDate;
            }
            return answer.Granted;
        }
    }
}
