/*
 * Offline activation dialog that shows read-only address, serial and activation code boxes for the
 * caller to fill, and takes the authentication code the user copies from the page.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ActivationLib
{
	[ComVisible(false)]
	public class OfflineActivationForm : Form
	{
		private System.ComponentModel.IContainer components;
		private Label labelInfo;
		private Label labelSerial;
		private Label labelActivationCode;
		private Label labelAuthenticationCode;
		public TextBox txtActivationAddress;
		public TextBox txtSerial;
		public TextBox txtActivationCode;
		public TextBox txtAuthenticationCode;
		public Button btnOK;
		public Button btnCancel;

		public OfflineActivationForm()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		private void txtAuthenticationCode_TextChanged(object sender, System.EventArgs e)
		{
			// OK starts disabled and becomes usable only once some authentication code is typed,
			// so an empty field cannot confirm.
			btnOK.Enabled = txtAuthenticationCode.Text.Length > 0;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            this.labelInfo = new System.Windows.Forms.Label();
            this.labelSerial = new System.Windows.Forms.Label();
            this.labelActivationCode = new System.Windows.Forms.Label();
            this.labelAuthenticationCode = new System.Windows.Forms.Label();
            this.txtActivationAddress = new System.Windows.Forms.TextBox();
            this.txtSerial = new System.Windows.Forms.TextBox();
            this.txtActivationCode = new System.Windows.Forms.TextBox();
            this.txtAuthenticationCode = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelInfo
            // 
            this.labelInfo.Location = new System.Drawing.Point(12, 12);
            this.labelInfo.Size = new System.Drawing.Size(416, 20);
            this.labelInfo.Text = "The server could not be reached. Activate on this page:";
            // 
            // txtActivationAddress
            // 
            this.txtActivationAddress.Location = new System.Drawing.Point(12, 35);
            this.txtActivationAddress.Size = new System.Drawing.Size(416, 20);
            this.txtActivationAddress.ReadOnly = true;
            // 
            // labelSerial
            // 
            this.labelSerial.Location = new System.Drawing.Point(12, 65);
            this.labelSerial.Size = new System.Drawing.Size(416, 20);
            this.labelSerial.Text = "Serial number:";
            // 
            // txtSerial
            // 
            this.txtSerial.Location = new System.Drawing.Point(12, 85);
            this.txtSerial.Size = new System.Drawing.Size(416, 20);
            this.txtSerial.ReadOnly = true;
            // 
            // labelActivationCode
            // 
            this.labelActivationCode.Location = new System.Drawing.Point(12, 115);
            this.labelActivationCode.Size = new System.Drawing.Size(416, 20);
            this.labelActivationCode.Text = "Activation code:";
            // 
            // txtActivationCode
            // 
            this.txtActivationCode.Location = new System.Drawing.Point(12, 135);
            this.txtActivationCode.Size = new System.Drawing.Size(416, 20);
            this.txtActivationCode.ReadOnly = true;
            // 
            // labelAuthenticationCode
            // 
            this.labelAuthenticationCode.Location = new System.Drawing.Point(12, 165);
            this.labelAuthenticationCode.Size = new System.Drawing.Size(416, 20);
            this.labelAuthenticationCode.Text = "Authentication code from the page:";
            // 
            // txtAuthenticationCode
            // 
            this.txtAuthenticationCode.Location = new System.Drawing.Point(12, 185);
            this.txtAuthenticationCode.Size = new System.Drawing.Size(416, 20);
            this.txtAuthenticationCode.TextChanged += new System.EventHandler(this.txtAuthenticationCode_TextChanged);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Enabled = false;
            this.btnOK.Location = new System.Drawing.Point(272, 220);
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(353, 220);
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.Text = "Cancel";
            // 
            // OfflineActivationForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(440, 257);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.labelInfo, this.txtActivationAddress, this.labelSerial, this.txtSerial,
            this.labelActivationCode, this.txtActivationCode, this.labelAuthenticationCode, this.txtAuthenticationCode,
            this.btnOK, this.btnCancel});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "OfflineActivationForm";
            this.Text = "Offline activation - ";
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion
	}
}
