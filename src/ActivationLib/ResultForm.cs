/*
 * Dialog that ActivationManager fills with a heading, message and red reason text for success or
 * failure; the caller sets its public labels after construction, and the close button returns
 * Cancel. Layout and default texts come from the form's resources.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ActivationLib
{
	[ComVisible(false)]
	public class ResultForm : Form
	{
		private System.ComponentModel.IContainer components;
        public Button btnClose;
        public Label labelMessage;
		private GroupBox groupBox1;
		private Panel panel1;
		public Label labelHead;

        public Label labelReason;
        
        public ResultForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResultForm));
            this.btnClose = new System.Windows.Forms.Button();
            this.labelMessage = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelReason = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelHead = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.AccessibleDescription = null;
            this.btnClose.AccessibleName = null;
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.BackgroundImage = null;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Font = null;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // labelMessage
            // 
            this.labelMessage.AccessibleDescription = null;
            this.labelMessage.AccessibleName = null;
            resources.ApplyResources(this.labelMessage, "labelMessage");
            this.labelMessage.Font = null;
            this.labelMessage.Name = "labelMessage";
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleDescription = null;
            this.groupBox1.AccessibleName = null;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackgroundImage = null;
            this.groupBox1.Controls.Add(this.labelReason);
            this.groupBox1.Controls.Add(this.labelMessage);
            this.groupBox1.Font = null;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // labelReason
            // 
            this.labelReason.AccessibleDescription = null;
            this.labelReason.AccessibleName = null;
            resources.ApplyResources(this.labelReason, "labelReason");
            this.labelReason.BackColor = System.Drawing.SystemColors.Control;
            this.labelReason.Font = null;
            this.labelReason.ForeColor = System.Drawing.Color.Red;
            this.labelReason.Name = "labelReason";
            // 
            // panel1
            // 
            this.panel1.AccessibleDescription = null;
            this.panel1.AccessibleName = null;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackgroundImage = global::ActivationLib.Properties.Resources.Activation_wnd_panel_bgn;
            this.panel1.Controls.Add(this.labelHead);
            this.panel1.Font = null;
            this.panel1.Name = "panel1";
            // 
            // labelHead
            // 
            this.labelHead.AccessibleDescription = null;
            this.labelHead.AccessibleName = null;
            resources.ApplyResources(this.labelHead, "labelHead");
            this.labelHead.BackColor = System.Drawing.Color.Transparent;
            this.labelHead.Name = "labelHead";
            // 
            // ResultForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnClose);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = null;
            this.MaximizeBox = false;
            this.Name = "ResultForm";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
