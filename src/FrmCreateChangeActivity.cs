using System;
using System.Drawing;
using System.Windows.Forms;

namespace Maple
{
	/// <summary>
	/// Modal dialog that records a finished activity of a task: from and to, each a date and a
	/// time; "to" must be later than "from".
	/// </summary>
	public class FrmCreateChangeActivity : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblTaskCaption;
		private System.Windows.Forms.Label lblTask;
		private System.Windows.Forms.Label lblFrom;
		private System.Windows.Forms.Label lblTo;
		private System.Windows.Forms.DateTimePicker dtFrom;
		private System.Windows.Forms.DateTimePicker dtTo;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public FrmCreateChangeActivity()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Whole minutes, as the pickers show them.
			DateTime now = DateTime.Now;
			dtTo.Value = now.Date.AddHours(now.Hour).AddMinutes(now.Minute);
			dtFrom.Value = dtTo.Value.AddHours(-1);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblTaskCaption = new System.Windows.Forms.Label();
			this.lblTask = new System.Windows.Forms.Label();
			this.lblFrom = new System.Windows.Forms.Label();
			this.lblTo = new System.Windows.Forms.Label();
			this.dtFrom = new System.Windows.Forms.DateTimePicker();
			this.dtTo = new System.Windows.Forms.DateTimePicker();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblTaskCaption
			// 
			this.lblTaskCaption.Location = new System.Drawing.Point(8, 12);
			this.lblTaskCaption.Name = "lblTaskCaption";
			this.lblTaskCaption.Size = new System.Drawing.Size(56, 16);
			this.lblTaskCaption.Text = "Task :";
			this.lblTaskCaption.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblTask
			// 
			this.lblTask.Location = new System.Drawing.Point(72, 12);
			this.lblTask.Name = "lblTask";
			this.lblTask.Size = new System.Drawing.Size(224, 16);
			// 
			// lblFrom
			// 
			this.lblFrom.Location = new System.Drawing.Point(8, 40);
			this.lblFrom.Name = "lblFrom";
			this.lblFrom.Size = new System.Drawing.Size(56, 16);
			this.lblFrom.Text = "From :";
			this.lblFrom.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblTo
			// 
			this.lblTo.Location = new System.Drawing.Point(8, 68);
			this.lblTo.Name = "lblTo";
			this.lblTo.Size = new System.Drawing.Size(56, 16);
			this.lblTo.Text = "To :";
			this.lblTo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// dtFrom
			// 
			this.dtFrom.CustomFormat = "yyyy-MM-dd HH:mm";
			this.dtFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtFrom.Location = new System.Drawing.Point(72, 38);
			this.dtFrom.Name = "dtFrom";
			this.dtFrom.Size = new System.Drawing.Size(160, 20);
			this.dtFrom.TabIndex = 0;
			// 
			// dtTo
			// 
			this.dtTo.CustomFormat = "yyyy-MM-dd HH:mm";
			this.dtTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtTo.Location = new System.Drawing.Point(72, 66);
			this.dtTo.Name = "dtTo";
			this.dtTo.Size = new System.Drawing.Size(160, 20);
			this.dtTo.TabIndex = 1;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(140, 100);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(224, 100);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			// 
			// FrmCreateChangeActivity
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(308, 132);
			this.Controls.Add(this.lblTaskCaption);
			this.Controls.Add(this.lblTask);
			this.Controls.Add(this.lblFrom);
			this.Controls.Add(this.lblTo);
			this.Controls.Add(this.dtFrom);
			this.Controls.Add(this.dtTo);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmCreateChangeActivity";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Create Activity";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shows the dialog for the task and records the activity; on "[All Projects]" it only
		/// says that a task must be chosen.
		/// </summary>
		public static void Create(Form owner, MapleDataSet.T_TASKSRow task)
		{
			if (!Tools.IsTaskChosen(owner, task, "Please choose a task first.", "Create Activity")) return;
			FrmCreateChangeActivity form = new FrmCreateChangeActivity();
			form.lblTask.Text = task.PRJ_NAME + " / " + task.TSK_NAME_VIRT;
			if (form.ShowDialog(owner) == DialogResult.OK)
			{
				MapleApp.TheApp.DB.AddActivity(task.TSK_ID, form.dtFrom.Value, form.dtTo.Value);
			}
			form.Dispose();
		}

		/// <summary>
		/// The dialog closes with OK only when "to" is later than "from".
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if (dtTo.Value <= dtFrom.Value)
			{
				MessageBox.Show(this, "\"To\" must be later than \"From\".", this.Text);
				return;
			}
			this.DialogResult = DialogResult.OK;
		}
	}
}
