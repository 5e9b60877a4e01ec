using System;
using System.IO;

namespace GALRANIA.Common {
    /// <summary>
    /// The release's working folder: a new empty folder under the system temp folder, opened at a
    /// batch's first document and deleted with its files when the release closes.
    /// </summary>
    static class TempDirectory {
        internal static string ShortPath { get; private set; }

        /// <summary>
        /// Creates the folder named from the id and the first free number below limit.
        /// </summary>
        internal static void Open(string id, int limit) {
            for (int i = 0; i < limit; ++i) {
                string path = Path.Combine(Path.GetTempPath(), id + "." + i);
                if (!Directory.Exists(path)) {
                    Directory.CreateDirectory(path);
                    ShortPath = path;
                    return;
                }
            }
            throw new Exception("No free temporary folder for " + id + ".");
        }

        internal static void Close() {
            if (ShortPath != null) {
                Directory.Delete(ShortPath, true);
                ShortPath = null;
            }
        }
    }
}
