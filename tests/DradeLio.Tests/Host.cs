using System;
using System.Collections.Generic;
using System.IO;
using GALRANIA.Common;
using Kofax.ReleaseLib;

// The connector keeps static state (the release's temporary folder, the setup flag), as in the host.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace DradeLio.Tests
{
    /// <summary>
    /// Does the host's part for a test: a batch class file with the index fields Account (1) and
    /// Customer (2) in a fresh folder, its setup and its release.
    /// </summary>
    internal sealed class Host : IDisposable
    {
        internal readonly string Folder = Path.Combine(Path.GetTempPath(), "DradeLio.Tests." + Guid.NewGuid().ToString("N"));
        internal readonly StringWriter Messages = new StringWriter();
        internal string TempFolder;

        internal Host()
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(BatchClass, "<BatchClass><IndexField Name='Account' FieldID='1' Type='KFX_REL_VARCHAR' />"
                + "<IndexField Name='Customer' FieldID='2' Type='KFX_REL_VARCHAR' /></BatchClass>");
            File.WriteAllText(Image, "II*page");
        }

        internal string BatchClass { get { return Path.Combine(Folder, "batchclass.xml"); } }
        internal string Image { get { return Path.Combine(Folder, "page.tif"); } }
        internal string ImageFolder { get { return Path.Combine(Folder, "images"); } }
        internal string IndexFolder { get { return Path.Combine(Folder, "index"); } }

        internal ExporterSettings Setup()
        {
            return new ExporterSettings(new ReleaseSetupData(BatchClass));
        }

        /// <summary>
        /// A TIFF setup that demonstration mode allows, changed as given, and saved as the setup
        /// dialog's OK saves it.
        /// </summary>
        internal ExporterSettings SaveTiffSetup(Action<ExporterSettings> change = null)
        {
            ExporterSettings settings = Setup();
            settings.FileType = ExporterSettings.ImageFileType.Tif;
            settings.TifFormat = 2;
            settings.FileExtension = "tif";
            settings.ImageFilePath = ImageFolder;
            settings.IndexFilePath = IndexFolder;
            settings.ServerImportPath = "/cmod/import/";
            settings.ApplicationGroup = "GRP";
            settings.Application = "APP";
            settings.CodePage = 1252;
            settings.FieldMapping = new[] { new IndexFieldMapping("Account", "1", "ACCT"), new IndexFieldMapping("Customer", "2", "CUST") };
            if (change != null)
                change(settings);
            settings.Serialize();
            settings.Settings.Apply();
            return settings;
        }

        internal ReleaseData Document(int id, string account, string image = null)
        {
            return new ReleaseData(BatchClass, id, image ?? Image, new Dictionary<string, string> { { "Account", account }, { "Customer", "C" + id } });
        }

        /// <summary>
        /// Releases the documents as the release step does: ReleaseDoc's results, then CloseScript's.
        /// The messages sent go to Messages.
        /// </summary>
        internal KfxReturnValue[] Release(params ReleaseData[] documents)
        {
            var export = new ExporterExport();
            var results = new List<KfxReturnValue>();
            TextWriter error = Console.Error;
            Console.SetError(Messages);
            try
            {
                export.OpenScript();
                foreach (ReleaseData document in documents)
                {
                    export.DocumentData = document;
                    results.Add(export.ReleaseDoc());
                }
                TempFolder = TempDirectory.ShortPath;
                results.Add(export.CloseScript());
            }
            finally
            {
                Console.SetError(error);
            }
            return results.ToArray();
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }
}
