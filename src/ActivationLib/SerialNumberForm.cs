/*
 * Serial number entry dialog that closes with OK or Cancel. MaxLength 24 fits five four-digit
 * groups plus four dashes.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Activation.Shared;

namespace ActivationLib
{
	[ComVisible(false)]
	public class SerialNumberForm : Form
	{
		private System.ComponentModel.IContainer components;
		private Label labelSerial;
		public TextBox txtSerial;
		public Button btnOK;
		public Button btnCancel;

		public SerialNumberForm()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		private void txtSerial_TextChanged(object sender, System.EventArgs e)
		{
			// OK is enabled only for a complete serial: "1234-5678-9012-3456-" still fails the
			// pattern.
			btnOK.Enabled = SerialNumber.IsValid(txtSerial.Text);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            this.labelSerial = new System.Windows.Forms.Label();
            this.txtSerial = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelSerial
            // 
            this.labelSerial.Location = new System.Drawing.Point(12, 15);
            this.labelSerial.Size = new System.Drawing.Size(296, 20);
            this.labelSerial.Text = "Serial number (XXXX-XXXX-XXXX-XXXX-XXXX):";
            // 
            // txtSerial
            // 
            this.txtSerial.Location = new System.Drawing.Point(12, 40);
            this.txtSerial.MaxLength = 24;
            this.txtSerial.Size = new System.Drawing.Size(296, 20);
            this.txtSerial.TextChanged += new System.EventHandler(this.txtSerial_TextChanged);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Enabled = false;
            this.btnOK.Location = new System.Drawing.Point(152, 75);
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(233, 75);
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.Text = "Cancel";
            // 
            // SerialNumberForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(320, 112);
            this.Controls.Add(this.labelSerial);
            this.Controls.Add(this.txtSerial);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "SerialNumberForm";
            this.Text = "Serial number - ";
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion
	}
}
