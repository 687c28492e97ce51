using System;
using System.Windows.Forms;

namespace Maple
{
	/// <summary>
	/// Modal dialog that asks for the name and description of a new subtask.
	/// </summary>
	public class FrmCreateTask : FrmCreateProject
	{
		public FrmCreateTask()
		{
			this.Text = "Create Task";
		}

		/// <summary>
		/// Shows the dialog and creates a subtask of parent in its project.
		/// </summary>
		public static void CreateOneTask(Form owner, MapleDataSet.T_TASKSRow parent)
		{
			if (!Tools.IsTaskChosen(owner, parent, "Please choose a project or a task first.", "Create Task")) return;
			FrmCreateTask form = new FrmCreateTask();
			if (form.ShowDialog(owner) == DialogResult.OK)
			{
				MapleApp.TheApp.DB.CreateTask(parent, form.tbName.Text.Trim(), form.tbDescription.Text);
			}
			form.Dispose();
		}
	}
}
