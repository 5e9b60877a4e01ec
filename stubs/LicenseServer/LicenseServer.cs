// Stand-in for the connector's licence server, which can't be had here. It always refuses: every
// activation query, activation and deactivation is answered with a refusal and its message.
using System;

namespace LicenseServer {
    /// <summary>
    /// The server's answer; Level (a CbLicenseLevel name) and ExpirationDate hold only when Granted.
    /// </summary>
    public class LicenseAnswer {
        public bool Granted { get; private set; }
        public string Message { get; private set; }
        public string Level { get; private set; }
        public DateTime ExpirationDate { get; private set; }

        internal static LicenseAnswer Refused(string message) {
            return new LicenseAnswer { Granted = false, Message = message };
        }
    }

    public static class LicenseServerClient {
        public static LicenseAnswer Query(string productId, string computerId) {
            return LicenseAnswer.Refused("No activation of " + productId + " was found for the computer " + computerId + ".");
        }

        public static LicenseAnswer Activate(string productId, string computerId, string serialNumber) {
            return LicenseAnswer.Refused("The licence server refused to activate " + productId + " with the serial number '" + serialNumber + "'.");
        }

        public static LicenseAnswer Deactivate(string productId, string computerId) {
            return LicenseAnswer.Refused("The licence server refused to deactivate " + productId + ": the computer " + computerId + " has no activation.");
        }
    }
}
