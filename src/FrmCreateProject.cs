using System;
using System.Drawing;
using System.Windows.Forms;

namespace Maple
{
	/// <summary>
	/// Modal dialog that asks for the name and description of a new project. The dialogs that
	/// change projects and create or change tasks derive from it; an empty name is refused.
	/// </summary>
	public class FrmCreateProject : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblDescription;
		protected System.Windows.Forms.TextBox tbName;
		protected System.Windows.Forms.TextBox tbDescription;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public FrmCreateProject()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblName = new System.Windows.Forms.Label();
			this.lblDescription = new System.Windows.Forms.Label();
			this.tbName = new System.Windows.Forms.TextBox();
			this.tbDescription = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(8, 12);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(80, 16);
			this.lblName.Text = "Name :";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblDescription
			// 
			this.lblDescription.Location = new System.Drawing.Point(8, 40);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(80, 16);
			this.lblDescription.Text = "Description :";
			this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tbName
			// 
			this.tbName.Location = new System.Drawing.Point(96, 10);
			this.tbName.Name = "tbName";
			this.tbName.Size = new System.Drawing.Size(264, 20);
			this.tbName.TabIndex = 0;
			// 
			// tbDescription
			// 
			this.tbDescription.Location = new System.Drawing.Point(96, 38);
			this.tbDescription.Multiline = true;
			this.tbDescription.Name = "tbDescription";
			this.tbDescription.Size = new System.Drawing.Size(264, 64);
			this.tbDescription.TabIndex = 1;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.Location = new System.Drawing.Point(204, 112);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 8;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(288, 112);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 9;
			this.btnCancel.Text = "Cancel";
			// 
			// FrmCreateProject
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(372, 144);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.tbName);
			this.Controls.Add(this.tbDescription);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmCreateProject";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Create Project";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shows the dialog and creates the project with its root task; returns the new project
		/// row, or null when the dialog is cancelled.
		/// </summary>
		public static MapleDataSet.T_PROJECTSRow CreateOneProject(Form owner)
		{
			FrmCreateProject form = new FrmCreateProject();
			MapleDataSet.T_PROJECTSRow project = null;
			if (form.ShowDialog(owner) == DialogResult.OK)
			{
				project = MapleApp.TheApp.DB.CreateProject(form.tbName.Text.Trim(), form.tbDescription.Text);
			}
			form.Dispose();
			return project;
		}

		/// <summary>
		/// The dialog closes with OK only when a name is given.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if (tbName.Text.Trim().Length == 0)
			{
				MessageBox.Show(this, "Please enter a name.", this.Text);
				return;
			}
			this.DialogResult = DialogResult.OK;
		}
	}
}
