/*
 * Demo-version dialog whose label texts and caption are templates the caller completes. The button
 * that closes it sets the result: OK for Activate, Ignore for Demo, Cancel for Cancel.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ActivationLib
{
	[ComVisible(false)]
	public class DemoForm : Form
	{
		private System.ComponentModel.IContainer components;
		public Label labelText;
		public Label labelRed;
		public Button btnActivate;
		/// <summary>
		/// Starts disabled.
		/// </summary>
		public Button btnDemo;
		public Button btnCancel;

		public DemoForm()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            this.labelText = new System.Windows.Forms.Label();
            this.labelRed = new System.Windows.Forms.Label();
            this.btnActivate = new System.Windows.Forms.Button();
            this.btnDemo = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelText
            // 
            this.labelText.Location = new System.Drawing.Point(12, 12);
            this.labelText.Size = new System.Drawing.Size(356, 60);
            this.labelText.Text = "You are using the demo version of {0}. {1}";
            // 
            // labelRed
            // 
            this.labelRed.ForeColor = System.Drawing.Color.Red;
            this.labelRed.Location = new System.Drawing.Point(12, 75);
            this.labelRed.Size = new System.Drawing.Size(356, 35);
            this.labelRed.Text = "Activate {0} with your serial number to remove the demo limits.";
            // 
            // btnActivate
            // 
            this.btnActivate.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnActivate.Location = new System.Drawing.Point(132, 120);
            this.btnActivate.Size = new System.Drawing.Size(75, 25);
            this.btnActivate.Text = "Activate";
            // 
            // btnDemo
            // 
            this.btnDemo.DialogResult = System.Windows.Forms.DialogResult.Ignore;
            this.btnDemo.Enabled = false;
            this.btnDemo.Location = new System.Drawing.Point(213, 120);
            this.btnDemo.Size = new System.Drawing.Size(75, 25);
            this.btnDemo.Text = "Demo";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(294, 120);
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.Text = "Cancel";
            // 
            // DemoForm
            // 
            this.AcceptButton = this.btnActivate;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(380, 157);
            this.Controls.Add(this.labelText);
            this.Controls.Add(this.labelRed);
            this.Controls.Add(this.btnActivate);
            this.Controls.Add(this.btnDemo);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "DemoForm";
            this.Text = "Demo version - ";
            this.ResumeLayout(false);
		}
		#endregion
	}
}
