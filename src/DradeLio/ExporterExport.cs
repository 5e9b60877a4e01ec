/*
 * Exports each released document's image file to an image folder and records its index values in
 * ARD index files in an index folder. The host calls OpenScript to reset state, then ReleaseDoc
 * once per document, then CloseScript. The first ReleaseDoc loads and validates settings and
 * creates both folders. In per-batch mode it also opens one ARD that every document shares until
 * CloseScript; otherwise each document opens and closes its own ARD. An ARD is written as a .tmp
 * file and is renamed to .ind only on success, and a failure skips all later documents and
 * triggers file cleanup in CloseScript.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using GALRANIA.Common;
using Kofax.ReleaseLib;

namespace DradeLio
{
    /// <summary>
    /// This is an Export Connector for the .NET based Release Script module.
    /// </summary>
    [ComVisible(true),
    ProgId("DradeLio.Export"),
    Guid("B69F3F8C-E265-49f5-A7C8-C378E9E34ECD"),
    ClassInterface(ClassInterfaceType.None)]
    public class ExporterExport : GALRANIA.Common.Kofax.IKfxReleaseScript, IDisposable
    {
        /// <summary>
        /// Name of the current ARD without its folder; it also prefixes image file names and is the
        /// key CloseScript uses to delete files after a failure.
        /// </summary>
        private string m_ArdFileName = String.Empty;
        private string m_BatchImageFilePath = String.Empty;
        private string m_BatchIndexFilePath = String.Empty;
        /// <summary>
        /// Full ARD path without an extension: the open file is this path plus ".tmp", renamed to
        /// this path plus ".ind" on success.
        /// </summary>
        private string m_ArdFullFileName = String.Empty;
        /// <summary>
        /// Set true by OpenScript and false by the first failure in ReleaseDoc; only OpenScript
        /// sets it back to true.
        /// </summary>
        private bool m_ExportSucceeded;
        private bool m_Initialized;
        private FileStream m_ArdStream;
        private StreamWriter m_ArdWriter;
        /// <summary>
        /// Incremented before each image is saved, so the first document is number 1.
        /// </summary>
        private int m_DocumentNumber;

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the COM wrappers of DocumentData.Values and DocumentData, then clears the
        /// property so a second call releases nothing; the disposing flag is not read.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (DocumentData != null)
            {
                Marshal.FinalReleaseComObject(DocumentData.Values);
                Marshal.FinalReleaseComObject(DocumentData);
                DocumentData = null;
            }
        }

        #endregion

        #region IKfxReleaseScript Members

        public ReleaseData DocumentData { get; set; }

        /// <summary>
        /// Resets the per-session fields so that the next ReleaseDoc takes the first-document path.
        /// </summary>
        public KfxReturnValue OpenScript()
        {
            m_ExportSucceeded = true;
            m_Initialized = false;
            m_ArdFileName = String.Empty;
            m_BatchImageFilePath = String.Empty;
            m_ArdFullFileName = String.Empty;
            m_ArdStream = null;
            m_ArdWriter = null;
            m_DocumentNumber = 0;
            return KfxReturnValue.KFX_OK;
        }

        /// <summary>
        /// Returns KFX_ERROR for this and every later document once any document has failed,
        /// without touching files again.
        /// </summary>
        public KfxReturnValue ReleaseDoc()
        {
            if (m_ExportSucceeded)
            {
                try
                {
                    ExporterSettings settings;
                    if (m_Initialized)
                    {
                        // Later documents reload settings with the single-argument constructor;
                        // only the first call passes ExporterSettings.Exporter.
                        settings = new ExporterSettings(DocumentData);
                        if (settings.UsingDefaults)
                        {
                            throw new Exception("Failed to retrieve export settings.");
                        }
                    }
                    else
                    {
                        settings = new ExporterSettings(DocumentData, ExporterSettings.Exporter);
                        if (settings.UsingDefaults)
                        {
                            throw new Exception("Failed to retrieve export settings.");
                        }

                        // Set before validation; if validation then throws, later calls are still
                        // skipped because the catch clears m_ExportSucceeded.
                        m_Initialized = true;
                        // Without activation, only TIFF type with the TiffUnc format passes; for
                        // example, PDF or any other TIFF format throws here.
                        if (!settings.IsExportActivated)
                        {
                            // OK if file type is Tiff and format is Multi-page uncompressed
                            if (ExporterSettings.ImageFileType.Tif != settings.FileType || ExporterSettings.TifImageFormat.TiffUnc != settings.TifFormat)
                            {
                                throw new Exception("Invalid setup. The connector has not been activated. The only TIFF image file type available is Multipage TIFF - Uncompressed.");
                            }
                        }

                        ValidateExportSettings(settings);

                        m_BatchImageFilePath = settings.ImageFilePath;
                        m_BatchIndexFilePath = settings.IndexFilePath;
                        // Both folders must exist before CreateArd opens its file or SaveImageFile
                        // copies into the image folder.
                        GALRANIA.Common.Utilities.CreateDirectory(m_BatchImageFilePath);
                        GALRANIA.Common.Utilities.CreateDirectory(m_BatchIndexFilePath);

                        if (settings.ArdPerBatch)
                        {
                            // In per-batch mode this is the only ARD of the session, and
                            // CloseScript closes it.
                            CreateArd(settings);
                        }
                    }

                    // create ARD (index) file
                    //
                    if (!settings.ArdPerBatch)
                    {
                        // In per-document mode each document gets a fresh ARD name, which the
                        // image file name then reuses.
                        CreateArd(settings);
                    }

                    // Save Doc(s) and Pages(s) as .xxx file(s)
                    //
                    m_DocumentNumber++;
                    string imageFileName;

                    // Only PDF and TIFF are handled; the source file comes from settings, and for
                    // TIFF it also depends on the chosen TIFF format.
                    switch (settings.FileType)
                    {
                        case ExporterSettings.ImageFileType.Pdf:
                            imageFileName = SaveImageFile(settings.PdfFileName(), settings.ArdPerBatch, "." + settings.FileExtension);
                            break;

                        case ExporterSettings.ImageFileType.Tif:
                            imageFileName = SaveImageFile(settings.TifFileName(settings.TifFormat), settings.ArdPerBatch, "." + settings.FileExtension);
                            break;

                        default:
                            throw new Exception("Unknown destination image file type.");
                    }

                    // Write Info to ARD (index) File
                    //
                    m_ArdWriter.WriteLine("COMMENT:");
                    // Each document block is a comment header, a name/value pair per index value,
                    // a zero offset and length, and the image name prefixed with ServerImportPath.
                    m_ArdWriter.WriteLine("COMMENT: Document #" + m_DocumentNumber);
                    m_ArdWriter.WriteLine("COMMENT:");

                    foreach (Value documentIndexValue in settings.DocumentIndexValues)
                    {
                        m_ArdWriter.WriteLine("GROUP_FIELD_NAME:" + documentIndexValue.Destination);
                        m_ArdWriter.WriteLine("GROUP_FIELD_VALUE:" + documentIndexValue.Value);
                    }

                    m_ArdWriter.WriteLine("GROUP_OFFSET:0");
                    m_ArdWriter.WriteLine("GROUP_LENGTH:0");
                    m_ArdWriter.WriteLine(String.Format("GROUP_FILENAME:{0}{1}", settings.ServerImportPath, imageFileName));

                    if (!settings.ArdPerBatch)
                    {
                        // Passing true renames this document's .tmp to .ind before the next
                        // document opens a new ARD.
                        CloseArd(true);
                    }
                }
                // ReSharper disable EmptyGeneralCatchClause
                catch (Exception e)
                // ReSharper restore EmptyGeneralCatchClause
                {
                    // Failure is sticky: this flag stays false, so the ARD left open here is
                    // closed by CloseScript without being renamed.
                    m_ExportSucceeded = false;
                    if (DocumentData != null)
                    {
                        DocumentData.SendMessage(e.Message, 0, KfxInfoReturnValue.KFX_MSG_ERROR);
                    }
                    GALRANIA.Common.Utilities.Log(DocumentData, String.Format("Export Connector: {0}", ExporterSettings.Exporter.Label), "Export.ReleaseDoc", e);
                }
            }

            return m_ExportSucceeded ? KfxReturnValue.KFX_OK : KfxReturnValue.KFX_ERROR;
        }

        public KfxReturnValue CloseScript()
        {
            try
            {
                // Settings are loaded with the boolean overload and disposed when the using block
                // ends.
                using (var settings = new ExporterSettings(DocumentData, true))
                {
                    // close ARD (index) file (if batch import, or left open by a failed document)
                    //
                    if (settings.ArdPerBatch || !m_ExportSucceeded)
                    {
                        // A per-document ARD that closed normally is already renamed, so
                        // CloseScript only closes the batch ARD or one left open by a failure. In
                        // both cases it passes the success flag, so a failed ARD stays as .tmp.
                        CloseArd(m_ExportSucceeded);
                    }

                    // delete files if export failed
                    //
                    if (!m_ExportSucceeded)
                    {
                        // Deletes the images and index files named after the most recent ARD; an
                        // empty name deletes nothing.
                        DeleteParamFiles(settings, m_ArdFileName);
                    }

                    // delete imported ARDs and related files (if enabled)
                    //
                    try
                    {
                        // For each .prc file, the ".prc" and an optional ".ind" are stripped, so
                        // "X.ind.prc" and "X.prc" both yield "X", whose files are then deleted.
                        // Errors here are swallowed so that cleanup cannot change the result.
                        if (settings.DeleteImported)
                        {
                            foreach (var prcFileName in Directory.GetFiles(m_BatchIndexFilePath, "*.prc"))
                            {
                                var baseFileName = Path.GetFileNameWithoutExtension(prcFileName);
                                if (".ind" == Path.GetExtension(baseFileName))
                                {
                                    baseFileName = Path.GetFileNameWithoutExtension(baseFileName);
                                }
                                DeleteParamFiles(settings, baseFileName);
                            }
                        }
                    }
                    // ReSharper disable EmptyGeneralCatchClause
                    catch (Exception)
                    // ReSharper restore EmptyGeneralCatchClause
                    {
                    }
                }
            }
            // ReSharper disable EmptyGeneralCatchClause
            catch (Exception e)
            // ReSharper restore EmptyGeneralCatchClause
            {
                // Errors are reported and return KFX_FALSE only when the export had succeeded.
                // After a failure, which ReleaseDoc already reported, KFX_OK is returned.
                if (m_ExportSucceeded)
                {
                    if (DocumentData != null)
                    {
                        DocumentData.SendMessage(e.Message, 0, KfxInfoReturnValue.KFX_MSG_ERROR);
                    }
                    GALRANIA.Common.Utilities.Log(DocumentData, String.Format("Export Connector: {0}", ExporterSettings.Exporter.Label), "Export.CloseScript", e);
                    return KfxReturnValue.KFX_FALSE;
                }
            }

            return KfxReturnValue.KFX_OK;
        }

        #endregion

        /// <summary>
        /// Creates ARD type index file.
        /// </summary>
        /// <param name="settings"></param>
        private void CreateArd(ExporterSettings settings)
        {
            // The name holds the application group, application, local time to the second
            // (yyyyMMddHHmmss) and the computer name after ToAlphaNum. On a clash with an existing
            // name or .tmp, the loop repeats until the clock reaches a new second.
            do
            {
                m_ArdFileName = String.Format("C.B.{0}.{1}.{2:yyyyMMddHHmmss}.{3}.ARD", settings.ApplicationGroup, settings.Application, DateTime.Now, GALRANIA.Common.Utilities.ComputerName.ToAlphaNum());
                m_ArdFullFileName = Path.Combine(m_BatchIndexFilePath, m_ArdFileName);
            }
            while (File.Exists(m_ArdFullFileName) || File.Exists(m_ArdFullFileName + ".tmp"));

            m_ArdStream = File.Open(m_ArdFullFileName + ".tmp", FileMode.Create);
            // Writes in the system default ANSI code page.
            m_ArdWriter = new StreamWriter(m_ArdStream, Encoding.GetEncoding(Encoding.Default.CodePage));

            m_ArdWriter.WriteLine("COMMENT:");
            m_ArdWriter.WriteLine("COMMENT: DorreNia IBM Content Manager OnDemand Export Connector, Version = " + GALRANIA.Common.Utilities.GetAssemblyVersion(GetType()));
            m_ArdWriter.WriteLine("COMMENT:");
            // The CODEPAGE value has already passed the numeric check in ValidateExportSettings.
            m_ArdWriter.WriteLine("CODEPAGE:" + settings.CodePage);
        }

        /// <summary>
        /// Nulls each reference after closing it, so a repeated call closes nothing. Only on
        /// success is the .tmp renamed to .ind and an empty file created at the path without an
        /// extension.
        /// </summary>
        private void CloseArd(bool succeeded)
        {
            if (m_ArdWriter != null)
            {
                m_ArdWriter.Close();
                m_ArdWriter = null;
            }

            if (m_ArdStream != null)
            {
                m_ArdStream.Close();
                m_ArdStream = null;
            }

            if (succeeded)
            {
                File.Move(m_ArdFullFileName + ".tmp", m_ArdFullFileName + ".ind");

                // An empty file named m_ArdFullFileName is created
                // along with the ARD (ARD type index) file in the same folder.
                //
                using (File.Create(m_ArdFullFileName))
                {
                }
            }
        }

        /// <summary>
        /// Throws a setup message on the first missing value; ReleaseDoc catches it, sends the
        /// message, and marks the export failed.
        /// </summary>
        private static void ValidateExportSettings(ExporterSettings settings)
        {
            if (String.IsNullOrEmpty(settings.ImageFilePath))
            {
                throw new Exception("The image files folder is not defined. Please verify the export setup.");
            }

            if (String.IsNullOrEmpty(settings.IndexFilePath))
            {
                throw new Exception("The index files folder is not defined. Please verify the export setup.");
            }

            if ((ExporterSettings.ImageFileType.Tif == settings.FileType) && ExporterSettings.TifImageFormat.Undefined == settings.TifFormat)
            {
                throw new Exception("The tiff format is not defined. Please verify the export setup.");
            }

            if (String.IsNullOrEmpty(settings.FileExtension))
            {
                throw new Exception("The image file extension is not defined. Please verify the export setup.");
            }

            if (String.IsNullOrEmpty(settings.ApplicationGroup))
            {
                throw new Exception("The application group is not defined. Please verify the export setup.");
            }

            if (String.IsNullOrEmpty(settings.Application))
            {
                throw new Exception("The application is not defined. Please verify the export setup.");
            }

            try
            {
                // Convert.ToUInt16 throws for text that is not a number from 0 to 65535, and zero
                // is rejected as well. For example, "1252" passes, while "0" and "70000" fail, and
                // both failures give the same message.
                if (0 == Convert.ToUInt16(settings.CodePage))
                {
                    throw new Exception();
                }
            }
            catch (Exception)
            {
                throw new Exception("The code page is invalid. Please verify the export setup.");
            }
        }

        /// <summary>
        /// Saves image files in specified export folder.
        /// </summary>
        /// <param name="sourceFileName"></param>
        /// <param name="ardPerBatch"></param>
        /// <param name="fileExtension"></param>
        /// <returns>Image file name.</returns>
        private string SaveImageFile(string sourceFileName, bool ardPerBatch, string fileExtension)
        {
            // In per-batch mode, ARD "N.ARD" with document 12 and extension ".pdf" gives
            // "N.ARD.00012.pdf". In per-document mode it gives "N.ARD.pdf", because each document
            // already has its own ARD name.
            var imageFileName = string.Format(ardPerBatch ? "{0}.{1:D5}{2}" : "{0}{2}", m_ArdFileName, m_DocumentNumber, fileExtension);

            // File.Copy without overwrite throws if the target exists, which fails the document.
            File.Copy(sourceFileName, Path.Combine(m_BatchImageFilePath, imageFileName));

            return imageFileName;
        }

        /// <summary>
        /// Deletes ARD and related files if exist.
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="paramFileName"></param>
        private static void DeleteParamFiles(ExporterSettings settings, string paramFileName)
        {
            // Images are matched by name prefix and extension, so every numbered image of a batch
            // ARD is deleted. On the index side, the bare name and its .tmp, .ind, .PRC and
            // .ind.PRC forms are deleted when present.
            if (!String.IsNullOrEmpty(paramFileName))
            {
                // delete image files
                //
                foreach (string fileName in Directory.GetFiles(settings.ImageFilePath, paramFileName + "*." + settings.FileExtension))
                {
                    File.Delete(fileName);
                }

                // delete param files
                //
                var path = Path.Combine(settings.IndexFilePath, paramFileName);
                foreach (string fileName in new[] {path, path + ".tmp", path + ".ind", path + ".PRC", path + ".ind.PRC"})
                {
                    if (File.Exists(fileName))
                    {
                        File.Delete(fileName);
                    }
                }
            }
        }
    }
}
