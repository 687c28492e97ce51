using System;
using System.Windows.Forms;

namespace Maple
{
	/// <summary>
	/// Modal dialog that changes the name and description of a task.
	/// </summary>
	public class FrmTaskInfo : FrmCreateProject
	{
		public FrmTaskInfo()
		{
			this.Text = "Change Task";
		}

		/// <summary>
		/// Shows the dialog for the task; a project's root task changes the project instead.
		/// </summary>
		public static void EditOneTask(Form owner, MapleDataSet.T_TASKSRow task)
		{
			if (!Tools.IsTaskChosen(owner, task, "Please choose a project or a task first.", "Change Task")) return;
			if (task.IsTSK_PARENT_IDNull())
			{
				FrmProjectInfo.EditOneProject(owner, task);
				return;
			}
			FrmTaskInfo form = new FrmTaskInfo();
			form.tbName.Text = task.TSK_NAME;
			form.tbDescription.Text = task.TSK_DESCRIPTION;
			if (form.ShowDialog(owner) == DialogResult.OK)
			{
				MapleApp.TheApp.DB.UpdateTask(task, form.tbName.Text.Trim(), form.tbDescription.Text);
			}
			form.Dispose();
		}
	}
}
