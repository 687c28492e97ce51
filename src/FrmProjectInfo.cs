using System;
using System.Windows.Forms;

namespace Maple
{
	/// <summary>
	/// Modal dialog that changes the name, description and archival flag of a project and shows
	/// when it was created.
	/// </summary>
	public class FrmProjectInfo : FrmCreateProject
	{
		private System.Windows.Forms.CheckBox chkArchival;
		private System.Windows.Forms.Label lblCreated;

		public FrmProjectInfo()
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
			this.chkArchival = new System.Windows.Forms.CheckBox();
			this.lblCreated = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// chkArchival
			// 
			this.chkArchival.Location = new System.Drawing.Point(96, 108);
			this.chkArchival.Name = "chkArchival";
			this.chkArchival.Size = new System.Drawing.Size(264, 20);
			this.chkArchival.TabIndex = 2;
			this.chkArchival.Text = "Archival project";
			// 
			// lblCreated
			// 
			this.lblCreated.Location = new System.Drawing.Point(96, 132);
			this.lblCreated.Name = "lblCreated";
			this.lblCreated.Size = new System.Drawing.Size(264, 16);
			// 
			// FrmProjectInfo
			// 
			this.ClientSize = new System.Drawing.Size(372, 192);
			this.Controls.Add(this.chkArchival);
			this.Controls.Add(this.lblCreated);
			this.Name = "FrmProjectInfo";
			this.Text = "Change Project";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shows the dialog for the project of the task and writes the changes.
		/// </summary>
		public static void EditOneProject(Form owner, MapleDataSet.T_TASKSRow task)
		{
			if (!Tools.IsTaskChosen(owner, task, "Please choose a project or a task first.", "Change Project")) return;
			MapleDataSet.T_PROJECTSRow project = MapleApp.TheApp.DB.GetOneProject(task.TSK_PRJ_ID);
			FrmProjectInfo form = new FrmProjectInfo();
			form.tbName.Text = project.PRJ_NAME;
			form.tbDescription.Text = project.PRJ_DESCRIPTION;
			form.chkArchival.Checked = project.PRJ_ARCHIVAL;
			form.lblCreated.Text = "Created : " + project.PRJ_CREATED.ToString();
			if (form.ShowDialog(owner) == DialogResult.OK)
			{
				MapleApp.TheApp.DB.UpdateProject(project, form.tbName.Text.Trim(), form.tbDescription.Text, form.chkArchival.Checked);
			}
			form.Dispose();
		}
	}
}
