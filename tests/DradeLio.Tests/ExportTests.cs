/*
 * Drives whole releases through a test Host and checks what ends up on disk: index (.ind) and data
 * files per batch or per document, copied images, removal of temporary and already-imported files,
 * and the outcome of a missing image or an unlicensed PDF export. Each Release call returns one
 * result per document followed by one final result, so two documents give three values. Two tests
 * reach inside: one calls the private ValidateExportSettings through reflection, and one reads the
 * caller back from the stored password letter.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using GALRANIA.Common;
using GALRANIA.Common.Kofax;
using Kofax.ReleaseLib;
using Xunit;

namespace DradeLio.Tests
{
    public class ExportTests
    {
        const KfxReturnValue OK = KfxReturnValue.KFX_OK;
        const KfxReturnValue ERROR = KfxReturnValue.KFX_ERROR;

        [Fact]
        public void ReleasePerBatchWritesOneArdWithTheImagesAndRemovesTheTemporaryFolder()
        {
            using (var host = new Host())
            {
                host.SaveTiffSetup();

                Assert.Equal(new[] { OK, OK, OK }, host.Release(host.Document(1, "1001"), host.Document(2, "1002")));

                string ard = Path.GetFileNameWithoutExtension(Directory.GetFiles(host.IndexFolder, "*.ind").Single());
                // Besides GRP and APP from the saved setup, the name holds a 14-digit part and a
                // part of letters and digits, so it is matched by pattern rather than by value.
                Assert.Matches(@"^C\.B\.GRP\.APP\.\d{14}\.[A-Za-z0-9]+\.ARD$", ard);
                Assert.Equal(new[] { ard, ard + ".ind" }, Directory.GetFiles(host.IndexFolder).Select(Path.GetFileName).OrderBy(n => n));
                // The ARD data file is empty because each document points at its image through
                // GROUP_FILENAME, with offset and length 0.
                Assert.Equal(0, new FileInfo(Path.Combine(host.IndexFolder, ard)).Length);
                // In batch mode an image takes the ARD name plus its five-digit position in the
                // batch, so document 2 becomes .00002.tif.
                Assert.Equal(new[] { ard + ".00001.tif", ard + ".00002.tif" }, Directory.GetFiles(host.ImageFolder).Select(Path.GetFileName).OrderBy(n => n));
                Assert.Equal(File.ReadAllText(host.Image), File.ReadAllText(Path.Combine(host.ImageFolder, ard + ".00002.tif")));

                string[] lines = File.ReadAllLines(Path.Combine(host.IndexFolder, ard + ".ind"));
                Assert.Equal(24, lines.Length);
                Assert.StartsWith("COMMENT: DorreNia IBM Content Manager OnDemand Export Connector, Version = ", lines[1]);
                Assert.Equal("CODEPAGE:1252", lines[3]);
                Assert.Equal(new[] { "COMMENT:", "COMMENT: Document #2", "COMMENT:", "GROUP_FIELD_NAME:ACCT", "GROUP_FIELD_VALUE:1002",
                    "GROUP_FIELD_NAME:CUST", "GROUP_FIELD_VALUE:C2", "GROUP_OFFSET:0", "GROUP_LENGTH:0", "GROUP_FILENAME:/cmod/import/" + ard + ".00002.tif" }, lines.Skip(14));

                Assert.NotNull(host.TempFolder);
                Assert.False(Directory.Exists(host.TempFolder));
            }
        }

        [Fact]
        public void ReleasePerDocumentWritesOneArdForEachDocument()
        {
            using (var host = new Host())
            {
                host.SaveTiffSetup(s => s.ArdPerBatch = false);

                Assert.Equal(new[] { OK, OK, OK }, host.Release(host.Document(1, "1001"), host.Document(2, "1002")));

                string[] inds = Directory.GetFiles(host.IndexFolder, "*.ind");
                Assert.Equal(2, inds.Length);
                foreach (string ind in inds)
                {
                    string ard = Path.GetFileNameWithoutExtension(ind);
                    // A per-document ARD names its single image after itself, with no sequence
                    // number.
                    Assert.Equal("GROUP_FILENAME:/cmod/import/" + ard + ".tif", File.ReadAllLines(ind).Last());
                    Assert.True(File.Exists(Path.Combine(host.ImageFolder, ard + ".tif")));
                }

                // A document that fails after its ARD was opened leaves no index file open.
                Assert.Equal(new[] { ERROR, OK }, host.Release(host.Document(3, "1003", Path.Combine(host.Folder, "missing.tif"))));
                // Still two .ind files, so nothing of document 3's ARD is left behind.
                Assert.Equal(2, Directory.GetFiles(host.IndexFolder, "*.ind").Length);
                // Each entry of /proc/self/fd links to something this process has open. No target
                // under the index folder means every index writer was closed, and the check works
                // only on Linux.
                Assert.DoesNotContain(Directory.GetFiles("/proc/self/fd").Select(ReadLink), link => link.StartsWith(host.IndexFolder));
            }
        }

        [DllImport("libc", EntryPoint = "readlink")]
        static extern int ReadLink(string path, byte[] buffer, int size);

        /// <summary>
        /// readlink returns a byte count and writes no terminating zero, so only that many bytes
        /// are decoded. A negative result, such as for a descriptor closed since the listing,
        /// becomes an empty string.
        /// </summary>
        static string ReadLink(string path)
        {
            var buffer = new byte[4096];
            int length = ReadLink(path, buffer, buffer.Length);
            return length < 0 ? string.Empty : Encoding.UTF8.GetString(buffer, 0, length);
        }

        [Fact]
        public void WithoutActivationThePdfExportIsRefusedAndTheBatchSkipped()
        {
            var activation = new Activation(ExporterSettings.Exporter);
            // Activate must fail for this serial, leaving the Capture licence level at
            // Demonstration, which the PDF release below relies on.
            Assert.False(activation.Activate("1234-5678"));
            Assert.Equal(Activation.Status.Demonstration, activation.GetStatus(Utilities.GetLicenseLevel(activation.LicenseLevel, KfxApplication.Capture)));

            using (var host = new Host())
            {
                host.SaveTiffSetup(s => s.FileType = ExporterSettings.ImageFileType.Pdf);

                // Both documents fail, yet only one KFX_MSG_ERROR line is expected, so the refusal
                // is reported once per batch and no image folder is created.
                Assert.Equal(new[] { ERROR, ERROR, OK }, host.Release(host.Document(1, "1001"), host.Document(2, "1002")));

                string messages = host.Messages.ToString();
                Assert.Contains("The connector has not been activated.", messages);
                Assert.Single(messages.Split('\n'), l => l.StartsWith("KFX_MSG_ERROR"));
                Assert.False(Directory.Exists(host.ImageFolder));
            }
        }

        [Fact]
        public void ValidateExportSettingsNamesWhatIsMissing()
        {
            // The method is private static, so it is fetched by name through reflection. If it
            // were renamed, GetMethod would return null and Invoke would fail.
            MethodInfo validate = typeof(ExporterExport).GetMethod("ValidateExportSettings", BindingFlags.NonPublic | BindingFlags.Static);
            // Each case spoils one setting of a valid setup and names the expected message. Code
            // pages 0 and 70000 both fail, and the last case, expecting null, shows that TifFormat
            // is not checked for PDF output.
            var cases = new Tuple<Action<ExporterSettings>, string>[] {
                Tuple.Create<Action<ExporterSettings>, string>(s => s.ImageFilePath = "", "The image files folder is not defined."),
                Tuple.Create<Action<ExporterSettings>, string>(s => s.IndexFilePath = "", "The index files folder is not defined."),
                Tuple.Create<Action<ExporterSettings>, string>(s => s.TifFormat = -1, "The tiff format is not defined."),
                Tuple.Create<Action<ExporterSettings>, string>(s => s.FileExtension = "", "The image file extension is not defined."),
                Tuple.Create<Action<ExporterSettings>, string>(s => s.ApplicationGroup = "", "The application group is not defined."),
                Tuple.Create<Action<ExporterSettings>, string>(s => s.Application = "", "The application is not defined."),
                Tuple.Create<Action<ExporterSettings>, string>(s => s.CodePage = 0, "The code page is invalid."),
                Tuple.Create<Action<ExporterSettings>, string>(s => s.CodePage = 70000, "The code page is invalid."),
                Tuple.Create<Action<ExporterSettings>, string>(s => { s.FileType = ExporterSettings.ImageFileType.Pdf; s.TifFormat = -1; }, null)
            };
            using (var host = new Host())
            {
                host.SaveTiffSetup();
                foreach (var c in cases)
                {
                    ExporterSettings settings = host.Setup();
                    c.Item1(settings);
                    try
                    {
                        validate.Invoke(null, new object[] { settings });
                        Assert.Null(c.Item2);
                    }
                    catch (TargetInvocationException e)
                    {
                        // Invoke wraps the thrown exception, and the method appends the same
                        // request to verify the setup to every message.
                        Assert.Equal(c.Item2 + " Please verify the export setup.", e.InnerException.Message);
                    }
                }
            }
        }

        [Fact]
        public void AFailedDocumentStopsTheBatchAndCloseScriptRemovesItsArd()
        {
            using (var host = new Host())
            {
                host.SaveTiffSetup();

                // Document 2's image is missing, so it and document 3 return ERROR while the final
                // result is still OK.
                Assert.Equal(new[] { OK, ERROR, ERROR, OK },
                    host.Release(host.Document(1, "1001"), host.Document(2, "1002", Path.Combine(host.Folder, "missing.tif")), host.Document(3, "1003")));

                Assert.Contains("missing.tif", host.Messages.ToString());
                // Both folders end empty, so document 1's index and image, already written, are
                // removed along with the batch's ARD.
                Assert.Empty(Directory.GetFiles(host.IndexFolder));
                Assert.Empty(Directory.GetFiles(host.ImageFolder));
                Assert.False(Directory.Exists(host.TempFolder));
            }
        }

        [Fact]
        public void DeleteImportedRemovesTheFilesThatAPrcFileNames()
        {
            using (var host = new Host())
            {
                host.SaveTiffSetup(s => s.DeleteImported = true);
                Directory.CreateDirectory(host.IndexFolder);
                Directory.CreateDirectory(host.ImageFolder);
                // OLD.ind.prc marks OLD as imported, while KEEP.ind has no .prc and must survive.
                foreach (string name in new[] { "OLD.ind.prc", "OLD.ind", "OLD", "KEEP.ind" })
                    File.WriteAllText(Path.Combine(host.IndexFolder, name), "");
                File.WriteAllText(Path.Combine(host.ImageFolder, "OLD.00001.tif"), "");

                Assert.Equal(new[] { OK, OK }, host.Release(host.Document(1, "1001")));

                Assert.False(File.Exists(Path.Combine(host.IndexFolder, "OLD.ind")));
                Assert.False(File.Exists(Path.Combine(host.IndexFolder, "OLD")));
                Assert.False(File.Exists(Path.Combine(host.ImageFolder, "OLD.00001.tif")));
                Assert.True(File.Exists(Path.Combine(host.IndexFolder, "KEEP.ind")));
                Assert.Single(Directory.GetFiles(host.ImageFolder));
            }
        }

        [Fact]
        public void TheReleaseTakesTheCallerFromTheStoredPasswordLetter()
        {
            using (var host = new Host())
            {
                host.SaveTiffSetup();
                var data = new ReleaseSetupData(host.BatchClass);

                // Apply rewrites the stored letter: E maps to the Express caller, and an unknown
                // letter such as X makes the ExporterSettings constructor throw.
                data.Password = "E";
                data.Apply();
                Assert.Equal(KfxApplication.Express, new ExporterSettings(host.Document(1, "1001")).Caller);

                data.Password = "X";
                data.Apply();
                Assert.Equal("Caller can't be identified.", Assert.Throws<Exception>(() => new ExporterSettings(host.Document(1, "1001"))).Message);
            }
        }
    }
}
