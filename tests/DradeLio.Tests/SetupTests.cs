/*
 * Checks that a saved setup round-trips through the batch class file. It covers what
 * ExporterSettings reads back, what it writes into the release setup data, how older or broken
 * stored versions are read, how the host's action events answer, and how the setup dialog
 * normalises its inputs. Each test builds its own Host and reloads ReleaseSetupData from
 * host.BatchClass whenever the file has changed.
 */
using System.IO;
using System.Linq;
using DradeLio.Dialog;
using Kofax.ReleaseLib;
using Xunit;

namespace DradeLio.Tests
{
    public class SetupTests
    {
        [Fact]
        public void SetupSaveStoresTheSettingsForTheRelease()
        {
            using (var host = new Host())
            {
                host.SaveTiffSetup(s => s.FileType = ExporterSettings.ImageFileType.Pdf);
                // The second save replaces the first, so the PDF file type from the first call
                // must not survive.
                ExporterSettings saved = host.SaveTiffSetup(s => { s.ArdPerBatch = false; s.DeleteImported = true; s.DeleteFirstPage = true; });

                ExporterSettings read = host.Setup();
                Assert.False(read.UsingDefaults);
                Assert.Equal(ExporterSettings.ImageFileType.Tif, read.FileType);
                Assert.Equal(new object[] { "tif", false, 2, host.ImageFolder, host.IndexFolder, "/cmod/import/", "GRP", "APP", 1252, true, true },
                    new object[] { read.FileExtension, read.ArdPerBatch, read.TifFormat, read.ImageFilePath, read.IndexFilePath, read.ServerImportPath,
                        read.ApplicationGroup, read.Application, read.CodePage, read.DeleteImported, read.DeleteFirstPage });
                Assert.Equal(new[] { "ACCT - Account", "CUST - Customer" }, read.FieldMapping.Select(m => m.ToString()));

                ReleaseSetupData data = read.Settings;
                // The release data stores only the first letter of the caller's name as Password.
                Assert.Equal(saved.Caller.ToString().Substring(0, 1), data.Password);
                Assert.Equal(new[] { "Account>ACCT", "Customer>CUST" }, data.Links.Select(l => l.Source + ">" + l.Destination));
                // With DeleteFirstPage set, SkipFirstPage reads 1, the PDF and text paths are
                // empty and the PDF release script is off.
                Assert.Equal(new object[] { host.ImageFolder, "", "", 1, false },
                    new object[] { data.ImageFilePath, data.KofaxPDFPath, data.TextFilePath, data.SkipFirstPage, data.KofaxPDFReleaseScriptEnabled });
            }
        }

        [Fact]
        public void ActionEventsSaveValidateOrReportUnsupported()
        {
            using (var host = new Host())
            {
                // Run before any setup is saved, the delete event still succeeds and writes the
                // IBMOnDemand.Version property into the file. An unknown action code gives
                // KFX_REL_UNSUPPORTED.
                Assert.Equal(KfxReturnValue.KFX_REL_SUCCESS, Action(host, KfxActionValue.KFX_REL_RELEASESETUP_DELETE));
                Assert.Contains("IBMOnDemand.Version", File.ReadAllText(host.BatchClass));
                Assert.Equal(KfxReturnValue.KFX_REL_UNSUPPORTED, Action(host, (KfxActionValue)999));

                host.SaveTiffSetup();
                Assert.Equal(KfxReturnValue.KFX_REL_SUCCESS, Action(host, KfxActionValue.KFX_REL_BATCHFIELD_RENAME));
                // Renaming the Customer index field in the file leaves the saved mapping pointing
                // at a missing field, so the same event now returns -1.
                File.WriteAllText(host.BatchClass, File.ReadAllText(host.BatchClass).Replace("\"Customer\" FieldID", "\"Client\" FieldID"));
                Assert.Equal((KfxReturnValue)(-1), Action(host, KfxActionValue.KFX_REL_BATCHFIELD_RENAME));
            }
        }

        static KfxReturnValue Action(Host host, KfxActionValue action)
        {
            // A new ReleaseSetupData per call reloads the file, so edits made on disk are seen.
            var setup = new ExporterSetup { SetupData = new ReleaseSetupData(host.BatchClass) };
            string data1 = "", data2 = "";
            return setup.ActionEvent(ref action, ref data1, ref data2);
        }

        /// <summary>
        /// Version 0 ignores the saved ArdPerBatch false and reads true. Version 2 reads
        /// ArdPerBatch but not DeleteFirstPage, and versions 3 and 4 read both. DeleteImported,
        /// never set, reads false each time.
        /// </summary>
        [Theory]
        [InlineData(0, true, false)]
        [InlineData(2, false, false)]
        [InlineData(3, false, true)]
        [InlineData(4, false, true)]
        public void DeserializeReadsEachStoredVersion(int version, bool ardPerBatch, bool deleteFirstPage)
        {
            using (var host = new Host())
            {
                host.SaveTiffSetup(s => { s.ArdPerBatch = false; s.DeleteFirstPage = true; });
                var data = new ReleaseSetupData(host.BatchClass);
                data.CustomProperties["IBMOnDemand.Version"] = version.ToString();

                var read = new ExporterSettings(data);
                Assert.False(read.UsingDefaults);
                Assert.Equal(new[] { ardPerBatch, deleteFirstPage, true }, new[] { read.ArdPerBatch, read.DeleteFirstPage, read.DeleteImported == false });
                Assert.Equal(2, read.FieldMapping.Length);
            }
        }

        /// <summary>
        /// An unknown version 5 or a missing code page both make the whole read fall back to
        /// defaults: PDF, extension out, TifFormat -1, no application group and no mappings.
        /// </summary>
        [Theory]
        [InlineData("IBMOnDemand.Version", "5")]
        [InlineData("IBMOnDemand.CodePage", null)]
        public void DeserializeFallsBackToTheDefaults(string key, string value)
        {
            using (var host = new Host())
            {
                host.SaveTiffSetup();
                var data = new ReleaseSetupData(host.BatchClass);
                // Removing a key needs the cast to the CustomProperties dictionary, whose Remove
                // deletes it.
                if (value == null)
                    ((CustomProperties)data.CustomProperties).Remove(key);
                else
                    data.CustomProperties[key] = value;

                var read = new ExporterSettings(data);
                Assert.True(read.UsingDefaults);
                Assert.Equal(new object[] { ExporterSettings.ImageFileType.Pdf, "out", -1, "", 0 },
                    new object[] { read.FileType, read.FileExtension, read.TifFormat, read.ApplicationGroup, read.FieldMapping.Length });
            }
        }

        [Fact]
        public void AMappingWhoseFieldIsGoneIsDroppedAtSetupOnly()
        {
            using (var host = new Host())
            {
                host.SaveTiffSetup();
                // Changing FieldID 2 to 7 leaves the CUST mapping without its Kofax field. Setup
                // drops that mapping, but the settings read for a release keep both.
                File.WriteAllText(host.BatchClass, File.ReadAllText(host.BatchClass).Replace("FieldID=\"2\"", "FieldID=\"7\""));

                Assert.Equal(new[] { "ACCT - Account" }, host.Setup().FieldMapping.Select(m => m.ToString()));
                Assert.Equal(new[] { "ACCT", "CUST" }, new ExporterSettings(host.Document(1, "1001")).FieldMapping.Select(m => m.DestinationFieldName));
            }
        }

        [Fact]
        public void SetupDialogEndsTheServerImportPathWithOneSeparatorAndPrefersTiffFormat5()
        {
            using (var host = new Host())
            using (var dialog = new SetupDialog(host.Setup()))
            {
                // Each pair is an input and its expected value: a doubled trailing backslash
                // becomes one, a missing slash is added, and blank text becomes empty.
                foreach (var path in new[] { new[] { @"\\srv\in\\", @"\\srv\in\" }, new[] { "/data/in", "/data/in/" }, new[] { "  ", "" } })
                {
                    dialog.ServerImportPath = path[0];
                    Assert.Equal(path[1], dialog.ServerImportPath);
                }

                // A TifFormat of -1 reads back as 5, while a set format such as 2 is kept.
                dialog.TifFormat = -1;
                Assert.Equal(5, dialog.TifFormat);
                dialog.TifFormat = 2;
                Assert.Equal(2, dialog.TifFormat);
            }
        }
    }
}
