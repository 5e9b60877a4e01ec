/*
 * Lets the user pick one Kofax index field from a drop-down and name the destination field it
 * feeds, either as a new entry or in place of the entry of the mappings array at the given
 * position. The OK handler checks the choice against the whole array. Only then does it build the
 * IndexFieldMapping that the caller reads back after a DialogResult of OK.
 */
#region Referenced Namespace
using System;
using System.Windows.Forms;

using GALRANIA.Common;
using GALRANIA.Common.Kofax;
#endregion referenced namespace

namespace DradeLio.Dialog
{
	/// <summary>
	/// Maps one Kofax index field to a destination (CMOD) field name. Index -1 adds a mapping;
	/// otherwise the dialog opens on mappings[index] and edits it.
	/// </summary>
	internal class IndexFieldMappingDialog : Form
	{
		#region Members
		readonly IndexFieldMapping[] m_Mappings;
		readonly int m_Index;
		#endregion Members

		#region Constructors
		internal IndexFieldMappingDialog(KfxIndexField[] kofaxFields, IndexFieldMapping[] mappings, int index)
		{
			InitializeComponent();

			m_Mappings = mappings;
			m_Index = index;

			BackColor = Utilities.BackgroundColor;
			Text = ExporterSettings.Exporter.Label + " - Index Field";

			lstKofaxField.Items.AddRange(kofaxFields);
			if (-1 == index)
			{
				if (0 < lstKofaxField.Items.Count)
					lstKofaxField.SelectedIndex = 0;
			}
			else
			{
				// In edit mode the entry whose Id matches the stored one is selected. If none
				// matches, nothing is selected and OK then asks for a field.
				foreach (KfxIndexField field in kofaxFields)
					if (field.Id == mappings[index].KofaxFieldId)
						lstKofaxField.SelectedItem = field;
				txtDestination.Text = mappings[index].DestinationFieldName;
			}
		}
		#endregion Constructors

		#region Properties
		internal IndexFieldMapping IndexFieldMapping { get; private set; }
		#endregion Properties

		#region Validation
		void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				// Kept open until the mapping is valid, as the setup dialog does.
				DialogResult = DialogResult.None;

				KfxIndexField field = (KfxIndexField)lstKofaxField.SelectedItem;
				string destination = txtDestination.Text.Trim();
				if (null == field)
				{
					lstKofaxField.Focus();
					throw new Exception("The Kofax index field is not selected.");
				}
				if (string.IsNullOrEmpty(destination))
				{
					txtDestination.Focus();
					throw new Exception("The destination field name is not defined.");
				}
				// Skipping m_Index lets an edited entry keep its own name, and with m_Index -1
				// every entry is compared. The test is exact and case-sensitive, so ACCT and acct
				// both pass.
				for (int i = 0; i < m_Mappings.Length; ++i)
					if (i != m_Index && m_Mappings[i].DestinationFieldName == destination)
					{
						txtDestination.Focus();
						throw new Exception("The destination field name " + destination + " is already mapped.");
					}

				// IndexFieldMapping stays null unless this line runs, so callers must check
				// DialogResult before reading it.
				IndexFieldMapping = new IndexFieldMapping(field.Name, field.Id, destination);
				DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, Text);
			}
		}
		#endregion Validation

		#region Component Designer generated code
		private Label lblKofaxField;
		private ComboBox lstKofaxField;
		private Label lblDestination;
		private TextBox txtDestination;
		private Button btnOK;
		private Button btnCancel;

		void InitializeComponent()
		{
            this.lblKofaxField = new System.Windows.Forms.Label();
            this.lstKofaxField = new System.Windows.Forms.ComboBox();
            this.lblDestination = new System.Windows.Forms.Label();
            this.txtDestination = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblKofaxField
            // 
            this.lblKofaxField.AutoSize = true;
            this.lblKofaxField.Location = new System.Drawing.Point(12, 15);
            this.lblKofaxField.Name = "lblKofaxField";
            this.lblKofaxField.TabIndex = 0;
            this.lblKofaxField.Text = "&Kofax index field:";
            // 
            // lstKofaxField
            // 
            this.lstKofaxField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.lstKofaxField.Location = new System.Drawing.Point(140, 12);
            this.lstKofaxField.Name = "lstKofaxField";
            this.lstKofaxField.Size = new System.Drawing.Size(220, 21);
            this.lstKofaxField.TabIndex = 1;
            // 
            // lblDestination
            // 
            this.lblDestination.AutoSize = true;
            this.lblDestination.Location = new System.Drawing.Point(12, 42);
            this.lblDestination.Name = "lblDestination";
            this.lblDestination.TabIndex = 2;
            this.lblDestination.Text = "&Destination field name:";
            // 
            // txtDestination
            // 
            this.txtDestination.Location = new System.Drawing.Point(140, 39);
            this.txtDestination.Name = "txtDestination";
            this.txtDestination.Size = new System.Drawing.Size(220, 20);
            this.txtDestination.TabIndex = 3;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(204, 72);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(285, 72);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // IndexFieldMappingDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(372, 107);
            this.Controls.Add(this.lblKofaxField);
            this.Controls.Add(this.lstKofaxField);
            this.Controls.Add(this.lblDestination);
            this.Controls.Add(this.txtDestination);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IndexFieldMappingDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion Component Designer generated code
	}
}
