/*
 * Shows the exporter's licence state and lets the user activate it with a typed serial number or
 * deactivate it, all through one Activation object built for ExporterSettings.Exporter. Each
 * button calls that object, shows its Message in a box only when the call returns false, and then
 * rewrites the status label from the object's current level and message.
 */
#region Referenced Namespace
using System;
using System.Windows.Forms;

using GALRANIA.Common;
#endregion referenced namespace

namespace DradeLio.Dialog
{
	/// <summary>
	/// The license dialog: shows the activation state and asks the licence server to activate with a
	/// serial number or to deactivate. Activation raises Activated / Deactivated on success, so an
	/// open setup dialog refreshes its caption.
	/// </summary>
	internal class ActivationDialog : Form
	{
		#region Members
		readonly Activation m_Activation;
		#endregion Members

		#region Constructors
		internal ActivationDialog()
		{
			InitializeComponent();

			BackColor = Utilities.BackgroundColor;
			Text = ExporterSettings.Exporter.Label + " - License";

			m_Activation = new Activation(ExporterSettings.Exporter);
			ShowStatus();
		}
		#endregion Constructors

		#region Button EventHandlers
		void btnActivate_Click(object sender, EventArgs e)
		{
			// The serial is trimmed so stray spaces don't reach Activate, and the status is
			// refreshed after success and failure alike.
			if (!m_Activation.Activate(txtSerialNumber.Text.Trim()))
				MessageBox.Show(m_Activation.Message, Text);
			ShowStatus();
		}

		void btnDeactivate_Click(object sender, EventArgs e)
		{
			if (!m_Activation.Deactivate())
				MessageBox.Show(m_Activation.Message, Text);
			ShowStatus();
		}

		void ShowStatus()
		{
			lblStatus.Text = "Status: " + m_Activation.GetStatus(m_Activation.LicenseLevel) + Environment.NewLine + m_Activation.Message;
		}
		#endregion Button EventHandlers

		#region Component Designer generated code
		private Label lblStatus;
		private Label lblSerialNumber;
		private TextBox txtSerialNumber;
		private Button btnActivate;
		private Button btnDeactivate;
		private Button btnClose;

		void InitializeComponent()
		{
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblSerialNumber = new System.Windows.Forms.Label();
            this.txtSerialNumber = new System.Windows.Forms.TextBox();
            this.btnActivate = new System.Windows.Forms.Button();
            this.btnDeactivate = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new System.Drawing.Point(12, 12);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(400, 48);
            this.lblStatus.TabIndex = 0;
            // 
            // lblSerialNumber
            // 
            this.lblSerialNumber.AutoSize = true;
            this.lblSerialNumber.Location = new System.Drawing.Point(12, 71);
            this.lblSerialNumber.Name = "lblSerialNumber";
            this.lblSerialNumber.TabIndex = 1;
            this.lblSerialNumber.Text = "&Serial number:";
            // 
            // txtSerialNumber
            // 
            this.txtSerialNumber.Location = new System.Drawing.Point(110, 68);
            this.txtSerialNumber.Name = "txtSerialNumber";
            this.txtSerialNumber.Size = new System.Drawing.Size(302, 20);
            this.txtSerialNumber.TabIndex = 2;
            // 
            // btnActivate
            // 
            this.btnActivate.Location = new System.Drawing.Point(175, 100);
            this.btnActivate.Name = "btnActivate";
            this.btnActivate.Size = new System.Drawing.Size(75, 23);
            this.btnActivate.TabIndex = 3;
            this.btnActivate.Text = "&Activate";
            this.btnActivate.UseVisualStyleBackColor = true;
            this.btnActivate.Click += new System.EventHandler(this.btnActivate_Click);
            // 
            // btnDeactivate
            // 
            this.btnDeactivate.Location = new System.Drawing.Point(256, 100);
            this.btnDeactivate.Name = "btnDeactivate";
            this.btnDeactivate.Size = new System.Drawing.Size(75, 23);
            this.btnDeactivate.TabIndex = 4;
            this.btnDeactivate.Text = "&Deactivate";
            this.btnDeactivate.UseVisualStyleBackColor = true;
            this.btnDeactivate.Click += new System.EventHandler(this.btnDeactivate_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(337, 100);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // ActivationDialog
            // 
            this.AcceptButton = this.btnActivate;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(424, 135);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lblSerialNumber);
            this.Controls.Add(this.txtSerialNumber);
            this.Controls.Add(this.btnActivate);
            this.Controls.Add(this.btnDeactivate);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ActivationDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion Component Designer generated code
	}
}
