/*
 * Shows one checkbox preset from the AutoOpenDb setting; OK and Cancel only close the dialog with
 * their DialogResult, and Enter and Esc act as them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Maple
{
	/// <summary>
	/// Modal dialog with the program's settings; the caller copies them back on OK.
	/// </summary>
	public class SettingsForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Public so the caller can read Checked once the dialog returns.
		/// </summary>
		public System.Windows.Forms.CheckBox chkAutoOpen;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public SettingsForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Must follow InitializeComponent, which creates the checkbox.
			chkAutoOpen.Checked = MapleApp.TheApp.Settings.AutoOpenDb;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.chkAutoOpen = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// chkAutoOpen
			// 
			this.chkAutoOpen.Location = new System.Drawing.Point(16, 16);
			this.chkAutoOpen.Name = "chkAutoOpen";
			this.chkAutoOpen.Size = new System.Drawing.Size(256, 20);
			this.chkAutoOpen.TabIndex = 0;
			this.chkAutoOpen.Text = "Open the last database at start";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(116, 52);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(200, 52);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			// 
			// SettingsForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(288, 84);
			this.Controls.Add(this.chkAutoOpen);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SettingsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Settings";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
