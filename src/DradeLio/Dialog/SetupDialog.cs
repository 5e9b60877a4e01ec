/*
 * Collects export settings in a modal form: image and index folders, image type and TIFF variant,
 * parameter-file granularity, server import path, application group and application, code page and
 * index field mappings. Each setting is an internal read/write property over its control. The
 * constructor fills the TIFF format and code page lists and keeps the index fields for the mapping
 * editor. After the form is shown, a one-shot timer reads the license status, which sets the title
 * suffix and m_Production; the Activation events trigger that read again. OK runs
 * ValidateExportSettings, which uses m_Production to limit unlicensed use to TIFF format 2.
 */
#region Referenced Namespace
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

using GALRANIA;
using GALRANIA.Common;
using GALRANIA.Common.Kofax;
#endregion referenced namespace

namespace DradeLio.Dialog
{
	internal class SetupDialog : Form
	{
		#region Members
		/// <summary>
		/// Holds the designer title with its placeholders, captured on the first Caption call
		/// because Text is overwritten afterwards.
		/// </summary>
		string m_CaptionFormat = null;

		readonly KfxApplication m_Caller;
		/// <summary>
		/// The constructor replaces this with the settings' document index fields, which are then
		/// passed to every mapping editor.
		/// </summary>
		readonly KfxIndexField[] m_KofaxFields = new KfxIndexField[] { };
		
		/// <summary>
		/// Only InitExportConnectorSettings sets this, to true for Production or Expiring status;
		/// ValidateExportSettings reads it to restrict the file type.
		/// </summary>
		bool m_Production = false;
		#endregion Members

		#region Constructors
		internal SetupDialog(KfxReleaseSettings releaseSettings)
		{
			InitializeComponent();

			m_Caller = releaseSettings.Caller;

			BackColor = Utilities.BackgroundColor;
			
			// The combo box is sorted, so display order follows item text rather than the order of
			// this array.
			lstTifFormat.Items.AddRange(releaseSettings.ImageMultiPageFileFormats);

			// -- CODE PAGES
            List<int> codePages = new List<int>();
			// Code pages are sorted numerically before insertion because lstCodePage does not sort
			// itself; 437 ends up before 1252.
			foreach (EncodingInfo info in Encoding.GetEncodings())
				codePages.Add(info.CodePage);
			codePages.Sort();
			foreach (int codePage in codePages)
				lstCodePage.Items.Add(codePage);
			// -- END

			m_KofaxFields = releaseSettings.DocumentIndexFields;
		}
		#endregion Constructors

		#region Properties
		/// <summary>
		/// Returns Pdf only while radPdf is checked; anything else, including neither button
		/// checked, reads as Tif.
		/// </summary>
		internal ExporterSettings.ImageFileType FileType
		{
			get
			{
				if (radPdf.Checked)
					return ExporterSettings.ImageFileType.Pdf;

				return ExporterSettings.ImageFileType.Tif;
			}
			set
			{
				// Compares the raw enum value: a value whose integer is 0 checks PDF, and any
				// other value checks TIFF.
				if (0 == (int) value)
					radPdf.Checked = true;
				else
					radTif.Checked = true;
			}
		}

		internal string FileExtension
		{
			get { return txtFileExtension.Text.Trim(); }
			set { txtFileExtension.Text = value; }
		}

		internal bool ARDPerBatch
		{
			get { return radARDPerBatch.Checked; }
			set
			{
				if (value)
					radARDPerBatch.Checked = true;
				else
					radARDPerDocument.Checked = true;
			}
		}

		internal int TifFormat
		{
			get
			{
				// SelectedIndex is -1 while nothing is chosen, which maps to Undefined and fails
				// validation when TIFF is selected.
				if (0 <= lstTifFormat.SelectedIndex)
					return ((KfxImageFileFormat)lstTifFormat.SelectedItem).ImageFormat;

				return ExporterSettings.TifImageFormat.Undefined;
			}
			set
			{
				if (ExporterSettings.TifImageFormat.Undefined != value)
				{
					SelectTifFormat(value);
				}
				else
				{
					// With no stored format, format 5 is preselected if listed, otherwise format
					// 0; if neither exists the selection is left as it was.
					if ( ! SelectTifFormat( 5 ) )
						SelectTifFormat( 0 );
				}
			}
		}

		/// <summary>
		/// Searches the items by ImageFormat and, on no match, returns false without touching the
		/// selection, so a caller can try a fallback.
		/// </summary>
		bool SelectTifFormat( int format )
		{
			foreach (KfxImageFileFormat item in lstTifFormat.Items)
			{
				if (item.ImageFormat == format)
				{
					lstTifFormat.SelectedItem = item;
					return true;
				}
			}

			return false;
		}

		internal string ImageFilePath
		{
			get { return txtImageFilePath.Text.Trim(); }
			set { txtImageFilePath.Text = value; }
		}

		internal string IndexFilePath
		{
			get { return txtIndexFilePath.Text.Trim(); }
			set { txtIndexFilePath.Text = value; }
		}

		internal string ServerImportPath
		{
			get 
			{
				// Blank input stays empty rather than becoming a lone separator.
				if (string.Empty == txtServerImportPath.Text.Trim())
					return string.Empty;

				// A backslash anywhere in the raw text picks backslash, otherwise forward slash;
				// trailing separators of that kind are trimmed and one is appended, so
				// "/data/in//" becomes "/data/in/".
				char pathSeparator = (txtServerImportPath.Text.Contains("\\") ? '\\' : '/');
				return (txtServerImportPath.Text.Trim().TrimEnd(pathSeparator) + pathSeparator);
			}
			set { txtServerImportPath.Text = value; }
		}

		internal string ApplicationGroup
		{
			get { return txtApplicationGroup.Text.Trim(); }
			set { txtApplicationGroup.Text = value; }
		}

		internal string Application
		{
			get { return txtApplication.Text.Trim(); }
			set { txtApplication.Text = value; }
		}
		
		internal int CodePage
		{
			// Convert.ToInt32 throws on empty or non-numeric text; ValidateExportSettings reads
			// this inside a try and reports it as an invalid code page.
			get { return Convert.ToInt32(lstCodePage.Text.Trim()); }
			set { lstCodePage.Text = value.ToString(); }
		}

		internal IndexFieldMapping[] FieldMapping
		{
			// Each item is cast back to IndexFieldMapping; the setter and the Add and Modify
			// handlers add only that type.
			get { return lstMapping.Items.Cast<IndexFieldMapping>().ToArray(); }
			set
			{
				// Clearing first makes assignment replace the list instead of appending to it.
				lstMapping.Items.Clear();
				lstMapping.Items.AddRange(value);
			}
		}

		internal bool DeleteImported
		{
			get { return chkDeleteImported.Checked; }
			set { chkDeleteImported.Checked = value; }
		}

		internal bool DeleteFirstPage
		{
			get { return chkDeleteFirstPage.Checked; }
			set { chkDeleteFirstPage.Checked = value; }
		}
		#endregion Properties

		#region Button and List box EventHandlers
		void btnImageFilePath_Click(object sender, EventArgs e)
		{
			FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
			folderBrowserDialog.SelectedPath = txtImageFilePath.Text;

			if (DialogResult.OK == folderBrowserDialog.ShowDialog())
				txtImageFilePath.Text = folderBrowserDialog.SelectedPath;
		}

		void btnIndexFilePath_Click(object sender, EventArgs e)
		{
			FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
			folderBrowserDialog.SelectedPath = txtIndexFilePath.Text;

			if (DialogResult.OK == folderBrowserDialog.ShowDialog())
				txtIndexFilePath.Text = folderBrowserDialog.SelectedPath;
		}

		void radPdf_CheckedChanged(object sender, EventArgs e)
		{
			lstTifFormat.Enabled = false;
		}

		void radTif_CheckedChanged(object sender, EventArgs e)
		{
			lstTifFormat.Enabled = true;
		}

		void lstMapping_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Modify and Delete are usable only while a row is selected.
			bool enabled = (-1 != lstMapping.SelectedIndex);

			foreach (Button button in new Button[] { btnMappingModify, btnMappingDelete }) 
				button.Enabled = enabled;
		}

		void lstMapping_DoubleClick(object sender, EventArgs e)
		{
			// Routing through the Modify button applies its enabled state and its null-selection
			// check to double-clicks too.
			btnMappingModify.PerformClick();
		}

		void btnMappingAdd_Click(object sender, EventArgs e)
		{
			// Passes the current mappings with index -1, where Modify passes the selected row's
			// position; the new mapping is appended and selected, which enables Modify and Delete.
			using (IndexFieldMappingDialog indexFieldMappingDialog = new IndexFieldMappingDialog(m_KofaxFields, FieldMapping, -1))
			if (DialogResult.OK == indexFieldMappingDialog.ShowDialog())
			{
				IndexFieldMapping indexFieldMapping = indexFieldMappingDialog.IndexFieldMapping;

				lstMapping.Items.Add(indexFieldMapping);
				lstMapping.SelectedItem = indexFieldMapping;
			}			
		}

		void btnMappingModify_Click(object sender, EventArgs e)
		{
			if (null != lstMapping.SelectedItem)
			{
				using (IndexFieldMappingDialog indexFieldMappingDialog = new IndexFieldMappingDialog(m_KofaxFields, FieldMapping, lstMapping.SelectedIndex))
				if (DialogResult.OK == indexFieldMappingDialog.ShowDialog())
				{
					// Replaces the row in place so the list order is kept.
					lstMapping.Items[lstMapping.SelectedIndex] = indexFieldMappingDialog.IndexFieldMapping;
				}
			}
		}

		void btnMappingDelete_Click(object sender, EventArgs e)
		{
			if (null != lstMapping.SelectedItem)
				lstMapping.Items.Remove(lstMapping.SelectedItem);
		}
		#endregion Button and List box EventHandlers
		
		#region Setup form UI events
		/// <summary>
		/// F1 anywhere in the form opens help and returns true, marking the key as handled.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (Keys.F1 == keyData)
			{
				Help();
				return true;
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

        void SetupDialog_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Help();
        }

        void btnHelp_Click(object sender, EventArgs e)
        {
            Help();
        }
		
        /// <summary>
        /// Opens the help page through the shell's default handler for the address.
        /// </summary>
        private static void Help()
        {
            Process.Start("http://help.vendor.example/ibmcmod/ibmcmod-help");
        }
        #endregion Setup form UI events

		#region Export Connector settings / Licensing
        void SetupDialog_Load(object sender, EventArgs e)
        {
            // Sets the title with an empty suffix at once, which also captures the format string
            // before Text changes.
            Caption(string.Empty);

            // Allows resizing between the designed size and the primary screen size.
            MaximumSize = new Size(Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height);
            MinimumSize = new Size(Size.Width, Size.Height);

            // Both events rerun the license read, so the title and m_Production follow activation
            // changes while the dialog is open; FormClosing removes these handlers.
            Activation.Activated += OnRefreshActivated;
            Activation.Deactivated += OnRefreshActivated;

            // timerInit has no Interval set, so it ticks after the default 100 ms once the message
            // loop runs.
            timerInit.Start();

            // Wait until the form is shown to read the Export Connector settings to allow the host dialogs to be shown 
            // after such reading triggering license enforcement (user activation and refresh the Kofax licensing)
        }

        void timerInit_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the timer fire once per load.
            timerInit.Stop();

            InitExportConnectorSettings();
        }

        void SetupDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            Activation.Deactivated -= OnRefreshActivated;
            Activation.Activated -= OnRefreshActivated;
        }

        void OnRefreshActivated(object sender, EventArgs e)
        {
            InitExportConnectorSettings();
        }

        void InitExportConnectorSettings()
        {
            Cursor previousCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // Reset before the license calls, so an exception leaves the restricted mode in
                // force; the finally block still restores the cursor.
                m_Production = false;

                Activation exportConnectorLicense = new Activation(ExporterSettings.Exporter);
                CbLicenseLevel licenseLevel = Utilities.GetLicenseLevel(exportConnectorLicense.LicenseLevel, m_Caller);

                string caption;
                // Expiring keeps full use and shows the expiry date; Expired and every status
                // other than Production or Expiring fall back to restricted mode.
                switch (exportConnectorLicense.GetStatus(licenseLevel))
                {
                    case Activation.Status.Production: caption = String.Empty; m_Production = true; break;
                    case Activation.Status.Expired: caption = " - Trial mode (Expired)"; break;
                    case Activation.Status.Expiring: caption = " - Trial mode (" + exportConnectorLicense.ExpirationDate.ToShortDateString() + ")"; m_Production = true; break;
                    default: caption = " - Demonstration mode"; break;
                }
                Caption(caption);
            }
            finally
            {
                Cursor.Current = previousCursor;
            }
        }

		void Caption(string activated)
		{
			if (string.IsNullOrEmpty(m_CaptionFormat))
				m_CaptionFormat = Text;

			// Fills {0} with the exporter label, {1} with the assembly version and {2} with the
			// suffix; with " - Trial mode (Expired)" the title ends "Setup - Trial mode
			// (Expired)".
			Text = string.Format(m_CaptionFormat, ExporterSettings.Exporter.Label, Utilities.GetAssemblyVersion(GetType()), activated);
		}

        void btnLicense_Click(object sender, EventArgs e)
        {
            (new ActivationDialog()).ShowDialog();
        }
		#endregion Export Connector settings / Licensing

		#region Validation and Storage of the Export Connector settings
		void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				// Clearing DialogResult keeps the modal form open when validation throws; only the
				// later OK assignment closes it.
				DialogResult = DialogResult.None;

				ValidateExportSettings();

				DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				// Shows the validation message under the current title; the validator has already
				// focused the offending control.
				MessageBox.Show(ex.Message, Text);
			}
		}

		/// <summary>
		/// Checks run in fixed order and stop at the first failure, each focusing its control
		/// before throwing, so the order decides which field the user is sent to.
		/// </summary>
		void ValidateExportSettings()
		{
			if (string.IsNullOrEmpty(ImageFilePath))
			{
				txtImageFilePath.Focus();
				throw new Exception("The image files folder is not defined.");
			}

			if (string.IsNullOrEmpty(IndexFilePath))
			{
				txtIndexFilePath.Focus();
				throw new Exception("The index files folder is not defined.");
			}

			if (ExporterSettings.ImageFileType.Tif == FileType && ExporterSettings.TifImageFormat.Undefined == TifFormat)
			{
				lstTifFormat.Focus();
				throw new Exception("The tiff format is not defined.");
			}

			// Without production status, only TIFF with format 2 passes; PDF is rejected first,
			// then any other TIFF format.
			if ( ! m_Production )
			{
				if (ExporterSettings.ImageFileType.Tif != FileType)
				{
					radPdf.Focus();
					throw new Exception("The connector has not been activated.\r\n\r\nThe PDF image file type is not available.");
				}
				if (2 != TifFormat)
				{
					lstTifFormat.Focus();
					throw new Exception("The connector has not been activated.\r\n\r\nThe only TIFF image file type available is Multipage TIFF - Uncompressed.");
				}
			}

			if (string.IsNullOrEmpty(FileExtension))
			{
				txtFileExtension.Focus();
				throw new Exception("The image file extension is not defined.");
			}

			if (string.IsNullOrEmpty(ApplicationGroup))
			{
				txtApplicationGroup.Focus();
				throw new Exception("The application group is not defined.");
			}

			if (string.IsNullOrEmpty(Application))
			{
				txtApplication.Focus();
				throw new Exception("The application is not defined.");
			}

			try
			{
				// ToUInt16 throws below 0 or above 65535, and 0 is rejected too: 1252 passes while
				// 70000 or -1 fail. Every failure, including bad text from CodePage, becomes one
				// message.
				if (0 == Convert.ToUInt16(CodePage))
					throw new Exception();
			}
			catch (Exception)
			{
				lstCodePage.Focus();
				throw new Exception("The code page is invalid.");
			}
		}
		#endregion Validation and Storage of the Export Connector settings

		#region Component Designer generated code
		/// <summary>
		/// Disposing the components container also disposes timerInit, which was created inside it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();

			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components;
		private GroupBox grpFolders;
		private Label lblImageFilePath;
		private Label lblIndexFilePath;
		private TextBox txtIndexFilePath;
		private Button btnIndexFilePath;
		private Button btnImageFilePath;
		private TextBox txtImageFilePath;
		private GroupBox grpImportedBatches;
		private CheckBox chkDeleteImported;
		private GroupBox grpExport;
		private Panel panelFileType;
		private RadioButton radTif;
		private RadioButton radPdf;
		private Label lblFileType;
		private Button btnMappingDelete;
		/// <summary>
		/// DropDownList style allows only listed items to be chosen.
		/// </summary>
		private ComboBox lstTifFormat;
		private Button btnMappingModify;
		private Button btnMappingAdd;
		private ListBox lstMapping;
		private Label lblMapping;
		private Label lblServerImportPath;
		private Label lblCodePage;
		private TextBox txtServerImportPath;
		private TextBox txtApplicationGroup;
		private Label lblApplication;
		private Label lblApplicationGroup;
		private TextBox txtApplication;
		private Button btnLicense;
		private Button btnOK;
		private Button btnCancel;
        private Timer timerInit;
        /// <summary>
        /// The default DropDown style accepts typed text, which is why CodePage parses Text rather
        /// than the selection.
        /// </summary>
        private ComboBox lstCodePage;
		private Label lblFileExtension;
		private TextBox txtFileExtension;
        private Label lblARD;
        private Panel panelARD;
        private RadioButton radARDPerDocument;
        private RadioButton radARDPerBatch;
        private Button btnHelp;
        private CheckBox chkDeleteFirstPage;

		/// <summary>
		/// The title format here is the one Caption fills. btnCancel closes with Cancel without
		/// validation. btnOK is the accept button but has no DialogResult of its own, so only
		/// btnOK_Click closes the form with OK.
		/// </summary>
		void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetupDialog));
            this.grpFolders = new System.Windows.Forms.GroupBox();
            this.lblImageFilePath = new System.Windows.Forms.Label();
            this.lblIndexFilePath = new System.Windows.Forms.Label();
            this.txtIndexFilePath = new System.Windows.Forms.TextBox();
            this.btnIndexFilePath = new System.Windows.Forms.Button();
            this.btnImageFilePath = new System.Windows.Forms.Button();
            this.txtImageFilePath = new System.Windows.Forms.TextBox();
            this.grpImportedBatches = new System.Windows.Forms.GroupBox();
            this.chkDeleteImported = new System.Windows.Forms.CheckBox();
            this.grpExport = new System.Windows.Forms.GroupBox();
            this.chkDeleteFirstPage = new System.Windows.Forms.CheckBox();
            this.lblARD = new System.Windows.Forms.Label();
            this.lblFileExtension = new System.Windows.Forms.Label();
            this.txtFileExtension = new System.Windows.Forms.TextBox();
            this.lstCodePage = new System.Windows.Forms.ComboBox();
            this.panelFileType = new System.Windows.Forms.Panel();
            this.radTif = new System.Windows.Forms.RadioButton();
            this.radPdf = new System.Windows.Forms.RadioButton();
            this.lblFileType = new System.Windows.Forms.Label();
            this.btnMappingDelete = new System.Windows.Forms.Button();
            this.lstTifFormat = new System.Windows.Forms.ComboBox();
            this.btnMappingModify = new System.Windows.Forms.Button();
            this.btnMappingAdd = new System.Windows.Forms.Button();
            this.lstMapping = new System.Windows.Forms.ListBox();
            this.lblMapping = new System.Windows.Forms.Label();
            this.lblServerImportPath = new System.Windows.Forms.Label();
            this.lblCodePage = new System.Windows.Forms.Label();
            this.txtServerImportPath = new System.Windows.Forms.TextBox();
            this.txtApplicationGroup = new System.Windows.Forms.TextBox();
            this.lblApplication = new System.Windows.Forms.Label();
            this.lblApplicationGroup = new System.Windows.Forms.Label();
            this.txtApplication = new System.Windows.Forms.TextBox();
            this.panelARD = new System.Windows.Forms.Panel();
            this.radARDPerDocument = new System.Windows.Forms.RadioButton();
            this.radARDPerBatch = new System.Windows.Forms.RadioButton();
            this.btnLicense = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.timerInit = new System.Windows.Forms.Timer(this.components);
            this.btnHelp = new System.Windows.Forms.Button();
            this.grpFolders.SuspendLayout();
            this.grpImportedBatches.SuspendLayout();
            this.grpExport.SuspendLayout();
            this.panelFileType.SuspendLayout();
            this.panelARD.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpFolders
            // 
            this.grpFolders.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grpFolders.Controls.Add(this.lblImageFilePath);
            this.grpFolders.Controls.Add(this.lblIndexFilePath);
            this.grpFolders.Controls.Add(this.txtIndexFilePath);
            this.grpFolders.Controls.Add(this.btnIndexFilePath);
            this.grpFolders.Controls.Add(this.btnImageFilePath);
            this.grpFolders.Controls.Add(this.txtImageFilePath);
            this.grpFolders.Location = new System.Drawing.Point(12, 7);
            this.grpFolders.Name = "grpFolders";
            this.grpFolders.Size = new System.Drawing.Size(510, 64);
            this.grpFolders.TabIndex = 0;
            this.grpFolders.TabStop = false;
            this.grpFolders.Text = "Folders";
            // 
            // lblImageFilePath
            // 
            this.lblImageFilePath.AutoSize = true;
            this.lblImageFilePath.Location = new System.Drawing.Point(6, 17);
            this.lblImageFilePath.Name = "lblImageFilePath";
            this.lblImageFilePath.Size = new System.Drawing.Size(60, 13);
            this.lblImageFilePath.TabIndex = 0;
            this.lblImageFilePath.Text = "Image &files:";
            // 
            // lblIndexFilePath
            // 
            this.lblIndexFilePath.AutoSize = true;
            this.lblIndexFilePath.Location = new System.Drawing.Point(6, 41);
            this.lblIndexFilePath.Name = "lblIndexFilePath";
            this.lblIndexFilePath.Size = new System.Drawing.Size(57, 13);
            this.lblIndexFilePath.TabIndex = 3;
            this.lblIndexFilePath.Text = "Inde&x files:";
            // 
            // txtIndexFilePath
            // 
            this.txtIndexFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtIndexFilePath.Location = new System.Drawing.Point(123, 38);
            this.txtIndexFilePath.Name = "txtIndexFilePath";
            this.txtIndexFilePath.Size = new System.Drawing.Size(301, 20);
            this.txtIndexFilePath.TabIndex = 4;
            // 
            // btnIndexFilePath
            // 
            this.btnIndexFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnIndexFilePath.Location = new System.Drawing.Point(430, 36);
            this.btnIndexFilePath.Name = "btnIndexFilePath";
            this.btnIndexFilePath.Size = new System.Drawing.Size(75, 23);
            this.btnIndexFilePath.TabIndex = 5;
            this.btnIndexFilePath.Text = "Bro&wse...";
            this.btnIndexFilePath.UseVisualStyleBackColor = true;
            this.btnIndexFilePath.Click += new System.EventHandler(this.btnIndexFilePath_Click);
            // 
            // btnImageFilePath
            // 
            this.btnImageFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnImageFilePath.Location = new System.Drawing.Point(430, 12);
            this.btnImageFilePath.Name = "btnImageFilePath";
            this.btnImageFilePath.Size = new System.Drawing.Size(75, 23);
            this.btnImageFilePath.TabIndex = 2;
            this.btnImageFilePath.Text = "&Browse...";
            this.btnImageFilePath.UseVisualStyleBackColor = true;
            this.btnImageFilePath.Click += new System.EventHandler(this.btnImageFilePath_Click);
            // 
            // txtImageFilePath
            // 
            this.txtImageFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtImageFilePath.Location = new System.Drawing.Point(123, 14);
            this.txtImageFilePath.Name = "txtImageFilePath";
            this.txtImageFilePath.Size = new System.Drawing.Size(301, 20);
            this.txtImageFilePath.TabIndex = 1;
            // 
            // grpImportedBatches
            // 
            this.grpImportedBatches.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grpImportedBatches.Controls.Add(this.chkDeleteImported);
            this.grpImportedBatches.Location = new System.Drawing.Point(12, 474);
            this.grpImportedBatches.Name = "grpImportedBatches";
            this.grpImportedBatches.Size = new System.Drawing.Size(510, 39);
            this.grpImportedBatches.TabIndex = 2;
            this.grpImportedBatches.TabStop = false;
            this.grpImportedBatches.Text = "Previous Batches";
            // 
            // chkDeleteImported
            // 
            this.chkDeleteImported.AutoSize = true;
            this.chkDeleteImported.Location = new System.Drawing.Point(123, 15);
            this.chkDeleteImported.Name = "chkDeleteImported";
            this.chkDeleteImported.Size = new System.Drawing.Size(340, 17);
            this.chkDeleteImported.TabIndex = 0;
            this.chkDeleteImported.Text = "Delete after successful import in IBM Co&ntent Manager OnDemand";
            this.chkDeleteImported.UseVisualStyleBackColor = true;
            // 
            // grpExport
            // 
            this.grpExport.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grpExport.Controls.Add(this.chkDeleteFirstPage);
            this.grpExport.Controls.Add(this.lblARD);
            this.grpExport.Controls.Add(this.lblFileExtension);
            this.grpExport.Controls.Add(this.txtFileExtension);
            this.grpExport.Controls.Add(this.lstCodePage);
            this.grpExport.Controls.Add(this.panelFileType);
            this.grpExport.Controls.Add(this.lblFileType);
            this.grpExport.Controls.Add(this.btnMappingDelete);
            this.grpExport.Controls.Add(this.lstTifFormat);
            this.grpExport.Controls.Add(this.btnMappingModify);
            this.grpExport.Controls.Add(this.btnMappingAdd);
            this.grpExport.Controls.Add(this.lstMapping);
            this.grpExport.Controls.Add(this.lblMapping);
            this.grpExport.Controls.Add(this.lblServerImportPath);
            this.grpExport.Controls.Add(this.lblCodePage);
            this.grpExport.Controls.Add(this.txtServerImportPath);
            this.grpExport.Controls.Add(this.txtApplicationGroup);
            this.grpExport.Controls.Add(this.lblApplication);
            this.grpExport.Controls.Add(this.lblApplicationGroup);
            this.grpExport.Controls.Add(this.txtApplication);
            this.grpExport.Controls.Add(this.panelARD);
            this.grpExport.Location = new System.Drawing.Point(12, 77);
            this.grpExport.Name = "grpExport";
            this.grpExport.Size = new System.Drawing.Size(510, 391);
            this.grpExport.TabIndex = 1;
            this.grpExport.TabStop = false;
            this.grpExport.Text = "New Batches";
            // 
            // chkDeleteFirstPage
            // 
            this.chkDeleteFirstPage.AutoSize = true;
            this.chkDeleteFirstPage.Location = new System.Drawing.Point(123, 64);
            this.chkDeleteFirstPage.Name = "chkDeleteFirstPage";
            this.chkDeleteFirstPage.Size = new System.Drawing.Size(182, 17);
            this.chkDeleteFirstPage.TabIndex = 3;
            this.chkDeleteFirstPage.Text = "Skip first page of each document";
            this.chkDeleteFirstPage.UseVisualStyleBackColor = true;
            // 
            // lblARD
            // 
            this.lblARD.AutoSize = true;
            this.lblARD.Location = new System.Drawing.Point(6, 88);
            this.lblARD.Name = "lblARD";
            this.lblARD.Size = new System.Drawing.Size(74, 13);
            this.lblARD.TabIndex = 4;
            this.lblARD.Text = "Parameter file:";
            // 
            // lblFileExtension
            // 
            this.lblFileExtension.AutoSize = true;
            this.lblFileExtension.Location = new System.Drawing.Point(6, 137);
            this.lblFileExtension.Name = "lblFileExtension";
            this.lblFileExtension.Size = new System.Drawing.Size(103, 13);
            this.lblFileExtension.TabIndex = 6;
            this.lblFileExtension.Text = "Image file &extension:";
            // 
            // txtFileExtension
            // 
            this.txtFileExtension.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFileExtension.Location = new System.Drawing.Point(123, 134);
            this.txtFileExtension.Name = "txtFileExtension";
            this.txtFileExtension.Size = new System.Drawing.Size(301, 20);
            this.txtFileExtension.TabIndex = 7;
            // 
            // lstCodePage
            // 
            this.lstCodePage.Location = new System.Drawing.Point(123, 230);
            this.lstCodePage.Name = "lstCodePage";
            this.lstCodePage.Size = new System.Drawing.Size(67, 21);
            this.lstCodePage.TabIndex = 15;
            // 
            // panelFileType
            // 
            this.panelFileType.Controls.Add(this.radTif);
            this.panelFileType.Controls.Add(this.radPdf);
            this.panelFileType.Location = new System.Drawing.Point(120, 11);
            this.panelFileType.Name = "panelFileType";
            this.panelFileType.Size = new System.Drawing.Size(70, 48);
            this.panelFileType.TabIndex = 1;
            // 
            // radTif
            // 
            this.radTif.AutoSize = true;
            this.radTif.Location = new System.Drawing.Point(3, 28);
            this.radTif.Name = "radTif";
            this.radTif.Size = new System.Drawing.Size(47, 17);
            this.radTif.TabIndex = 1;
            this.radTif.TabStop = true;
            this.radTif.Text = "TIFF";
            this.radTif.UseVisualStyleBackColor = true;
            this.radTif.CheckedChanged += new System.EventHandler(this.radTif_CheckedChanged);
            // 
            // radPdf
            // 
            this.radPdf.AutoSize = true;
            this.radPdf.Location = new System.Drawing.Point(3, 4);
            this.radPdf.Name = "radPdf";
            this.radPdf.Size = new System.Drawing.Size(46, 17);
            this.radPdf.TabIndex = 0;
            this.radPdf.TabStop = true;
            this.radPdf.Text = "PDF";
            this.radPdf.UseVisualStyleBackColor = true;
            this.radPdf.CheckedChanged += new System.EventHandler(this.radPdf_CheckedChanged);
            // 
            // lblFileType
            // 
            this.lblFileType.AutoSize = true;
            this.lblFileType.Location = new System.Drawing.Point(6, 17);
            this.lblFileType.Name = "lblFileType";
            this.lblFileType.Size = new System.Drawing.Size(78, 13);
            this.lblFileType.TabIndex = 0;
            this.lblFileType.Text = "Image file &type:";
            // 
            // btnMappingDelete
            // 
            this.btnMappingDelete.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
            this.btnMappingDelete.Enabled = false;
            this.btnMappingDelete.Location = new System.Drawing.Point(430, 300);
            this.btnMappingDelete.Name = "btnMappingDelete";
            this.btnMappingDelete.Size = new System.Drawing.Size(75, 23);
            this.btnMappingDelete.TabIndex = 20;
            this.btnMappingDelete.Text = "&Delete";
            this.btnMappingDelete.UseVisualStyleBackColor = true;
            this.btnMappingDelete.Click += new System.EventHandler(this.btnMappingDelete_Click);
            // 
            // lstTifFormat
            // 
            this.lstTifFormat.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lstTifFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.lstTifFormat.FormattingEnabled = true;
            this.lstTifFormat.Location = new System.Drawing.Point(196, 38);
            this.lstTifFormat.Name = "lstTifFormat";
            this.lstTifFormat.Size = new System.Drawing.Size(228, 21);
            this.lstTifFormat.Sorted = true;
            this.lstTifFormat.TabIndex = 2;
            // 
            // btnMappingModify
            // 
            this.btnMappingModify.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
            this.btnMappingModify.Enabled = false;
            this.btnMappingModify.Location = new System.Drawing.Point(430, 276);
            this.btnMappingModify.Name = "btnMappingModify";
            this.btnMappingModify.Size = new System.Drawing.Size(75, 23);
            this.btnMappingModify.TabIndex = 19;
            this.btnMappingModify.Text = "&Modify...";
            this.btnMappingModify.UseVisualStyleBackColor = true;
            this.btnMappingModify.Click += new System.EventHandler(this.btnMappingModify_Click);
            // 
            // btnMappingAdd
            // 
            this.btnMappingAdd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
            this.btnMappingAdd.Location = new System.Drawing.Point(430, 252);
            this.btnMappingAdd.Name = "btnMappingAdd";
            this.btnMappingAdd.Size = new System.Drawing.Size(75, 23);
            this.btnMappingAdd.TabIndex = 18;
            this.btnMappingAdd.Text = "&Add...";
            this.btnMappingAdd.UseVisualStyleBackColor = true;
            this.btnMappingAdd.Click += new System.EventHandler(this.btnMappingAdd_Click);
            // 
            // lstMapping
            // 
            this.lstMapping.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lstMapping.FormattingEnabled = true;
            this.lstMapping.IntegralHeight = false;
            this.lstMapping.Location = new System.Drawing.Point(123, 254);
            this.lstMapping.Name = "lstMapping";
            this.lstMapping.Size = new System.Drawing.Size(301, 132);
            this.lstMapping.TabIndex = 17;
            this.lstMapping.SelectedIndexChanged += new System.EventHandler(this.lstMapping_SelectedIndexChanged);
            this.lstMapping.DoubleClick += new System.EventHandler(this.lstMapping_DoubleClick);
            // 
            // lblMapping
            // 
            this.lblMapping.AutoSize = true;
            this.lblMapping.Location = new System.Drawing.Point(6, 257);
            this.lblMapping.Name = "lblMapping";
            this.lblMapping.Size = new System.Drawing.Size(63, 13);
            this.lblMapping.TabIndex = 16;
            this.lblMapping.Text = "&Index fields:";
            // 
            // lblServerImportPath
            // 
            this.lblServerImportPath.AutoSize = true;
            this.lblServerImportPath.Location = new System.Drawing.Point(6, 161);
            this.lblServerImportPath.Name = "lblServerImportPath";
            this.lblServerImportPath.Size = new System.Drawing.Size(96, 13);
            this.lblServerImportPath.TabIndex = 8;
            this.lblServerImportPath.Text = "&Server import path:";
            // 
            // lblCodePage
            // 
            this.lblCodePage.AutoSize = true;
            this.lblCodePage.Location = new System.Drawing.Point(6, 233);
            this.lblCodePage.Name = "lblCodePage";
            this.lblCodePage.Size = new System.Drawing.Size(62, 13);
            this.lblCodePage.TabIndex = 14;
            this.lblCodePage.Text = "&Code page:";
            // 
            // txtServerImportPath
            // 
            this.txtServerImportPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtServerImportPath.Location = new System.Drawing.Point(123, 158);
            this.txtServerImportPath.Name = "txtServerImportPath";
            this.txtServerImportPath.Size = new System.Drawing.Size(301, 20);
            this.txtServerImportPath.TabIndex = 9;
            // 
            // txtApplicationGroup
            // 
            this.txtApplicationGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtApplicationGroup.Location = new System.Drawing.Point(123, 182);
            this.txtApplicationGroup.Name = "txtApplicationGroup";
            this.txtApplicationGroup.Size = new System.Drawing.Size(301, 20);
            this.txtApplicationGroup.TabIndex = 11;
            // 
            // lblApplication
            // 
            this.lblApplication.AutoSize = true;
            this.lblApplication.Location = new System.Drawing.Point(6, 209);
            this.lblApplication.Name = "lblApplication";
            this.lblApplication.Size = new System.Drawing.Size(62, 13);
            this.lblApplication.TabIndex = 12;
            this.lblApplication.Text = "Applicati&on:";
            // 
            // lblApplicationGroup
            // 
            this.lblApplicationGroup.AutoSize = true;
            this.lblApplicationGroup.Location = new System.Drawing.Point(6, 185);
            this.lblApplicationGroup.Name = "lblApplicationGroup";
            this.lblApplicationGroup.Size = new System.Drawing.Size(92, 13);
            this.lblApplicationGroup.TabIndex = 10;
            this.lblApplicationGroup.Text = "Application &group:";
            // 
            // txtApplication
            // 
            this.txtApplication.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtApplication.Location = new System.Drawing.Point(123, 206);
            this.txtApplication.Name = "txtApplication";
            this.txtApplication.Size = new System.Drawing.Size(301, 20);
            this.txtApplication.TabIndex = 13;
            // 
            // panelARD
            // 
            this.panelARD.Controls.Add(this.radARDPerDocument);
            this.panelARD.Controls.Add(this.radARDPerBatch);
            this.panelARD.Location = new System.Drawing.Point(120, 83);
            this.panelARD.Name = "panelARD";
            this.panelARD.Size = new System.Drawing.Size(169, 48);
            this.panelARD.TabIndex = 5;
            // 
            // radARDPerDocument
            // 
            this.radARDPerDocument.AutoSize = true;
            this.radARDPerDocument.Location = new System.Drawing.Point(3, 28);
            this.radARDPerDocument.Name = "radARDPerDocument";
            this.radARDPerDocument.Size = new System.Drawing.Size(91, 17);
            this.radARDPerDocument.TabIndex = 1;
            this.radARDPerDocument.TabStop = true;
            this.radARDPerDocument.Text = "Per document";
            this.radARDPerDocument.UseVisualStyleBackColor = true;
            // 
            // radARDPerBatch
            // 
            this.radARDPerBatch.AutoSize = true;
            this.radARDPerBatch.Location = new System.Drawing.Point(3, 4);
            this.radARDPerBatch.Name = "radARDPerBatch";
            this.radARDPerBatch.Size = new System.Drawing.Size(71, 17);
            this.radARDPerBatch.TabIndex = 0;
            this.radARDPerBatch.TabStop = true;
            this.radARDPerBatch.Text = "Per batch";
            this.radARDPerBatch.UseVisualStyleBackColor = true;
            // 
            // btnLicense
            // 
            this.btnLicense.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLicense.Location = new System.Drawing.Point(189, 525);
            this.btnLicense.Name = "btnLicense";
            this.btnLicense.Size = new System.Drawing.Size(90, 23);
            this.btnLicense.TabIndex = 3;
            this.btnLicense.Text = "&License...";
            this.btnLicense.UseVisualStyleBackColor = true;
            this.btnLicense.Click += new System.EventHandler(this.btnLicense_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(366, 525);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(447, 525);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // timerInit
            // 
            this.timerInit.Tick += new System.EventHandler(this.timerInit_Tick);
            // 
            // btnHelp
            // 
            this.btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnHelp.Location = new System.Drawing.Point(285, 525);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(75, 23);
            this.btnHelp.TabIndex = 4;
            this.btnHelp.Text = "Help";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // SetupDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(534, 560);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.grpFolders);
            this.Controls.Add(this.grpImportedBatches);
            this.Controls.Add(this.grpExport);
            this.Controls.Add(this.btnLicense);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetupDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "{0} - {1} - Setup{2}";
            this.Load += new System.EventHandler(this.SetupDialog_Load);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.SetupDialog_HelpButtonClicked);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SetupDialog_FormClosing);
            this.grpFolders.ResumeLayout(false);
            this.grpFolders.PerformLayout();
            this.grpImportedBatches.ResumeLayout(false);
            this.grpImportedBatches.PerformLayout();
            this.grpExport.ResumeLayout(false);
            this.grpExport.PerformLayout();
            this.panelFileType.ResumeLayout(false);
            this.panelFileType.PerformLayout();
            this.panelARD.ResumeLayout(false);
            this.panelARD.PerformLayout();
            this.ResumeLayout(false);
        }
		#endregion Component Designer generated code
	}
}
