/*
 * Wraps the Kofax setup or release data for an export script and supplies what the export needs
 * from it. One constructor serves setup time: it takes ReleaseSetupData, and Settings is non-null.
 * The others serve release time: they take ReleaseData, and Settings stays null. All of them chain
 * to a private constructor that enables visual styles and takes the custom properties. At setup
 * the host application is found from the process's product name and stored as the first letter of
 * Password, which release time reads back. At release, an ExporterInfo opens a temporary directory
 * and checks activation. COM collections are walked with ComEnumerator so their references get
 * released.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Kofax.ReleaseLib;

namespace GALRANIA.Common.Kofax {
    /// <summary>
    /// Pairs an index field name with its value; both are set once in the constructor.
    /// </summary>
    class KfxIndexValue
    {
        internal string Name { get; private set; }
        internal string Value { get; private set; }

        internal KfxIndexValue(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }
    class KfxReleaseSettings : IDisposable {
        private readonly bool m_CleanUp;

        internal readonly ReleaseSetupData Settings;
        private readonly ReleaseData m_ReleaseSettings;
        internal readonly KfxApplication Caller;
        private readonly ICustomProperties2 m_Properties;

        /// <summary>
        /// True only when an ExporterInfo was given and its activation status is Expiring or
        /// Production; otherwise false.
        /// </summary>
        internal readonly bool IsExportActivated;

        internal string BatchName {
            get {
                // Release time only: on an object built for setup the release data is null, so
                // this throws NullReferenceException.
                return m_ReleaseSettings.BatchName;
            }
        }

        #region Constructors

        internal KfxReleaseSettings(ReleaseSetupData settings)
            : this(settings.CustomProperties) {
            // This runs after the private constructor, so the custom properties are already read.
            // Here Caller comes from the running application, not from the password.
            Settings = settings;
            Caller = GetCaller(settings);
        }

        internal KfxReleaseSettings(ReleaseData settings, ExporterInfo exporterInfo)
            : this(settings.CustomProperties) {
            m_ReleaseSettings = settings;
            // Caller is set before the activation block because that block needs it to map the
            // license level.
            Caller = GetCaller(settings);

            if (exporterInfo != null) {
                // open temporary directory for export
                TempDirectory.Open(exporterInfo.Id, 1000);
                
                var activation = new Activation(exporterInfo);

                // An expired activation throws here and aborts construction.
                if (activation.IsExpired) {
                    throw new Exception("Your trial license has expired. We hope that your tests were successful and you consider buying a production license. Should you like to continue in demonstration mode, please deactivate your license.");
                }

                // The activation's level is converted for this host application, and the status is
                // then computed for that converted level.
                var lc = Utilities.GetLicenseLevel(activation.LicenseLevel, Caller);
                var status = activation.GetStatus(lc);
                IsExportActivated = Activation.Status.Expiring == status || Activation.Status.Production == status;
            }
        }

        /// <summary>
        /// Release-time constructor without activation: exporterInfo is null, so no temporary
        /// directory is opened and IsExportActivated stays false. cleanUp decides whether Dispose
        /// closes the temporary directory.
        /// </summary>
        internal KfxReleaseSettings(ReleaseData settings, bool cleanUp) : this(settings, null)
        {
            m_CleanUp = cleanUp;
        }
        
        /// <summary>
        /// Shared by all constructors. The "as" cast leaves CustomProperties null when the host's
        /// properties object does not implement ICustomProperties2.
        /// </summary>
        private KfxReleaseSettings( ICustomProperties properties) {
            Application.EnableVisualStyles();

            // read custom properties
            m_Properties = properties as ICustomProperties2;
        }
        #endregion Constructors

        #region Disposable
        /// <summary>
        /// Only the cleanUp constructor sets m_CleanUp, so Dispose on any other instance leaves the
        /// temporary directory open.
        /// </summary>
        public void Dispose() {
            if (m_CleanUp) {
                TempDirectory.Close();
            }
        }
        #endregion Disposable

        /// <summary>
        /// Maps the process's ProductName: "Kofax Express" gives Express, and "Kofax Capture" gives
        /// Capture when its version starts with "10." and OldCapture otherwise. Every other name
        /// gives TotalAgility.
        /// </summary>
        private KfxApplication GetCaller(ReleaseSetupData settings)
        {
            if (Application.ProductName == "Kofax Express")
            {
                return KfxApplication.Express;
            }
            if (Application.ProductName == "Kofax Capture")
            {
                if (Application.ProductVersion.StartsWith("10."))
                {
                    return KfxApplication.Capture;
                }
                return KfxApplication.OldCapture;
            }
            return KfxApplication.TotalAgility;
        }

        /// <summary>
        /// Reverses SaveCaller by comparing the first character of Password with the first letter
        /// of each enum name. Because C, O, E and T differ, a saved letter maps back to exactly one
        /// application. A null password throws NullReferenceException, an empty one throws
        /// IndexOutOfRangeException, and an unmatched letter throws the exception below.
        /// </summary>
        private static KfxApplication GetCaller(IReleaseData settings) {
            foreach(KfxApplication application in Enum.GetValues(typeof(KfxApplication))) {
                if(application.ToString()[0] == settings.Password[0]) {
                    return application;
                }
            }

            throw new Exception("Caller can't be identified.");
        }

        internal void SaveCaller() {
            // Stores the caller as one letter, so OldCapture becomes "O". This needs the
            // setup-time Settings.
            Settings.Password = Caller.ToString().Substring(0, 1);
        }

        /// <summary>
        /// Reads a property late-bound through reflection, which works on COM items whose type is
        /// only known at run time.
        /// </summary>
        private static object GetProperty(object obj, string propertyName) {
            return obj.GetType().InvokeMember(propertyName, BindingFlags.GetProperty, null, obj, null);
        }

        /// <summary>
        /// The unboxing cast throws InvalidCastException if the property does not return an int.
        /// </summary>
        private static int GetPropertyInt32(object obj, string propertyName) {
            return (int)GetProperty(obj, propertyName);
        }

        private static string GetPropertyString(object obj, string propertyName) {
            return (string)GetProperty(obj, propertyName);
        }

        #region Documents

        internal string PdfFileName() {
            if (m_ReleaseSettings.KofaxPDFFileName == null) {
                throw new Exception("No PDF file available. Be sure to enable PDF creation in the main application.");
            }
            return m_ReleaseSettings.KofaxPDFFileName;
        }

        internal string TifPath(int tifFormat) {
            // Copies the document's images in the requested format into the temporary directory,
            // which must already be open. It returns the base path named after UniqueDocumentID as
            // eight uppercase hex digits, so ID 255 gives "000000FF".
            m_ReleaseSettings.ImageFiles.Copy(TempDirectory.ShortPath, tifFormat);
            return Path.Combine(TempDirectory.ShortPath, m_ReleaseSettings.UniqueDocumentID.ToString("X8"));
        }

        internal string TifFileName(int tifFormat) {
            // Appends the extension to that base path, so calling this also performs the copy.
            return TifPath(tifFormat) + ".TIF";
        }

        internal KfxImageFileFormat[] ImageMultiPageFileFormats {
            get {
                var imageFormats = new List<KfxImageFileFormat>();
                // Setup time only, since it uses Settings. It keeps image types whose MultiplePage
                // is non-zero, naming each by its Description and storing its Type.
                using(var enumerator = new ComEnumerator(Settings.ImageTypes)) {
                    while(enumerator.MoveNext()) {
                        if(GetPropertyInt32(enumerator.Current, "MultiplePage") != 0) {
                            imageFormats.Add(new KfxImageFileFormat(
                                GetPropertyString(enumerator.Current, "Description"),
                                GetPropertyInt32(enumerator.Current, "Type"))
                            );
                        }
                    }
                }

                return imageFormats.ToArray();
            }
        }

        /// <returns>index values in the requested field order (empty value where a field has none)</returns>
        internal KfxIndexValue[] SortedDocumentIndexValues(string[] indexFieldOrder)
        {
            // Maps each value's Destination to its Value. Add throws ArgumentException if two
            // values share a Destination.
            var indexFieldValues = new Dictionary<string, string>();
            using (var enumerator = new ComEnumerator(m_ReleaseSettings.Values))
            {
                while (enumerator.MoveNext())
                {
                    var value = (Value)enumerator.Current;
                    if (value != null)
                    {
                        indexFieldValues.Add(value.Destination, value.Value);
                    }
                }
            }
            // The order array decides the result: order ["A","B"] with only B set gives (A, "")
            // and (B, its value). A null order gives an empty array, though the values have
            // already been read.
            return indexFieldOrder == null ? new KfxIndexValue[0] : indexFieldOrder.Select(indexFieldName => new KfxIndexValue(indexFieldName, indexFieldValues.ContainsKey(indexFieldName) ? indexFieldValues[indexFieldName] : "")).ToArray();
        }

        /// <summary>
        /// The index fields of the setup data, their ids being the FieldIDs; null at release time,
        /// when there is no setup data.
        /// </summary>
        internal KfxIndexField[] DocumentIndexFields {
            get {
                if (Settings == null) {
                    return null;
                }
                var fields = new List<KfxIndexField>();
                using(var enumerator = new ComEnumerator(Settings.IndexFields)) {
                    while(enumerator.MoveNext()) {
                        // Passing false makes each field's Id its numeric FieldID.
                        fields.Add(new KfxIndexField((IIndexField)enumerator.Current, false));
                    }
                }

                return fields.ToArray();
            }
        }

        internal Value[] DocumentIndexValues {
            get {
                var values = new List<Value>();
                // Release time only. Items are cast as they are, so null entries, which
                // SortedDocumentIndexValues skips, are kept here.
                using(var enumerator = new ComEnumerator(m_ReleaseSettings.Values)) {
                    while(enumerator.MoveNext()) {
                        values.Add((Value)enumerator.Current);
                    }
                }

                return values.ToArray();
            }
        }

        #endregion

        #region Batches

        internal string[] BatchVariableNames {
            get {
                var names = new List<string>();
                // Setup time only; each item is cast to string.
                using(var enumerator = new ComEnumerator(Settings.BatchVariableNames)) {
                    while(enumerator.MoveNext()) {
                        names.Add((string)enumerator.Current);
                    }
                }

                return names.ToArray();
            }
        }
        #endregion

        #region Properties

        internal ICustomProperties2 CustomProperties {
            get { return m_Properties; }
        }
        #endregion
    }
}
