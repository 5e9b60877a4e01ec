// Stand-in for the Kofax Capture host's release interop (Kofax.ReleaseLib), which can't be had here:
// the release data of one document, made from what the setup stored in the batch class file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Kofax.ReleaseLib {
    public class ReleaseData : IReleaseData {
        /// <param name="indexValues">the document's index field values by field name</param>
        public ReleaseData(string batchClassFileName, int uniqueDocumentId, string imageFileName, IDictionary<string, string> indexValues) {
            var setup = new ReleaseSetupData(batchClassFileName);
            BatchName = Path.GetFileNameWithoutExtension(batchClassFileName);
            CustomProperties = setup.CustomProperties;
            Password = setup.Password;
            UniqueDocumentID = uniqueDocumentId;
            KofaxPDFFileName = string.Equals(Path.GetExtension(imageFileName), ".pdf", StringComparison.OrdinalIgnoreCase) ? imageFileName : null;
            ImageFiles = new ImageFiles(imageFileName, uniqueDocumentId);
            Values = setup.Links.Select(link => {
                string value;
                return (Value)new LinkValue(link.Destination, indexValues.TryGetValue(link.Source, out value) ? value : string.Empty);
            }).ToList();
        }

        public string BatchName { get; private set; }
        public ICustomProperties2 CustomProperties { get; private set; }
        public string Password { get; private set; }
        public string KofaxPDFFileName { get; private set; }
        public int UniqueDocumentID { get; private set; }
        public IEnumerable<Value> Values { get; private set; }
        public ImageFiles ImageFiles { get; private set; }

        /// <summary>
        /// Writes the message to standard error, as the host shows it in its batch log.
        /// </summary>
        public void SendMessage(string message, int number, KfxInfoReturnValue type) {
            Console.Error.WriteLine("{0} {1}: {2}", type, number, message);
        }
    }

    public class ImageFiles {
        private readonly string m_FileName;
        private readonly int m_UniqueDocumentId;

        internal ImageFiles(string fileName, int uniqueDocumentId) {
            m_FileName = fileName;
            m_UniqueDocumentId = uniqueDocumentId;
        }

        public void Copy(string folder, int imageType) {
            File.Copy(m_FileName, Path.Combine(folder, m_UniqueDocumentId.ToString("X8") + ".TIF"), true);
        }
    }

    class LinkValue : Value {
        internal LinkValue(string destination, string value) {
            Destination = destination;
            Value = value;
        }

        public string Destination { get; private set; }
        public string Value { get; private set; }
    }
}
