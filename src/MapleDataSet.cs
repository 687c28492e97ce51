/*
 * Builds in code a DataSet of three tables, projects, tasks and activities, tied by two relations,
 * and gives typed access to the first two. AddColumn makes the first column of each table its
 * auto-numbered primary key, so the order of the calls in each constructor matters. Tasks form a
 * tree within a project through TSK_PARENT_ID, and two computed columns give every task a display
 * name that falls back to the project name for the root task. Activities stay an untyped table
 * read by column name.
 */
using System;
using System.Data;

namespace Maple
{
	/// <summary>
	/// The typed data set of a Maple database: projects, their task trees and the activities
	/// recorded on the tasks. Written by hand with only the members the program uses.
	/// </summary>
	public class MapleDataSet : DataSet
	{
		private T_PROJECTSDataTable mTableProjects;
		private T_TASKSDataTable mTableTasks;
		private DataTable mTableActivities;

		public MapleDataSet() : base("MapleDataSet")
		{
			mTableProjects = new T_PROJECTSDataTable();
			mTableTasks = new T_TASKSDataTable();
			// Left untyped: its rows are read by column name, and ACT_END allows null so an
			// activity row can exist without an end.
			mTableActivities = new DataTable("T_ACTIVITIES");
			AddColumn(mTableActivities, "ACT_ID", typeof(int), false);
			AddColumn(mTableActivities, "ACT_TSK_ID", typeof(int), false);
			AddColumn(mTableActivities, "ACT_START", typeof(DateTime), false);
			AddColumn(mTableActivities, "ACT_END", typeof(DateTime), true);
			Tables.AddRange(new DataTable[] { mTableProjects, mTableTasks, mTableActivities });

			// Adding a relation this way also adds a unique constraint on the parent key and a
			// foreign key constraint on the child column, so a task must name an existing project
			// and an activity an existing task.
			Relations.Add("FK_PROJECTS_TASKS", mTableProjects.Columns["PRJ_ID"], mTableTasks.Columns["TSK_PRJ_ID"]);
			Relations.Add("FK_TASKS_ACTIVITIES", mTableTasks.Columns["TSK_ID"], mTableActivities.Columns["ACT_TSK_ID"]);

			// A root task (no parent) stands for its project and shows the project's name.
			mTableTasks.Columns.Add("PRJ_NAME", typeof(string), "Parent(FK_PROJECTS_TASKS).PRJ_NAME");
			// Expression columns must come after the relation they name, and TSK_NAME_VIRT after
			// PRJ_NAME; a root task of project Alpha yields Alpha, while a child task named Design
			// yields Design.
			mTableTasks.Columns.Add("TSK_NAME_VIRT", typeof(string), "IIF(TSK_PARENT_ID IS NULL, PRJ_NAME, TSK_NAME)");
		}

		public T_PROJECTSDataTable T_PROJECTS
		{
			get { return mTableProjects; }
		}

		public T_TASKSDataTable T_TASKS
		{
			get { return mTableTasks; }
		}

		public DataTable T_ACTIVITIES
		{
			get { return mTableActivities; }
		}

		/// <summary>
		/// Adds a column; the first column of a table is its auto-incremented primary key.
		/// </summary>
		private static void AddColumn(DataTable table, string name, Type type, bool allowNull)
		{
			DataColumn column = table.Columns.Add(name, type);
			column.AllowDBNull = allowNull;
			// Only the first column added becomes the key; with seed 1 and the default step of 1,
			// new rows get 1, 2, 3 and so on.
			if (table.Columns.Count == 1)
			{
				column.AutoIncrement = true;
				column.AutoIncrementSeed = 1;
				table.PrimaryKey = new DataColumn[] { column };
			}
		}

		public class T_PROJECTSDataTable : DataTable
		{
			public T_PROJECTSDataTable() : base("T_PROJECTS")
			{
				AddColumn(this, "PRJ_ID", typeof(int), false);
				AddColumn(this, "PRJ_NAME", typeof(string), false);
				AddColumn(this, "PRJ_DESCRIPTION", typeof(string), true);
				AddColumn(this, "PRJ_CREATED", typeof(DateTime), false);
				AddColumn(this, "PRJ_ARCHIVAL", typeof(bool), false);
				// Lets a new project row pass the non-null rule without the caller setting the
				// flag.
				Columns["PRJ_ARCHIVAL"].DefaultValue = false;
			}

			public T_PROJECTSRow NewT_PROJECTSRow()
			{
				return (T_PROJECTSRow)NewRow();
			}

			public T_PROJECTSRow FindByPRJ_ID(int prjId)
			{
				// Looks up the primary key; an unknown id gives null, which the cast lets through.
				return (T_PROJECTSRow)Rows.Find(prjId);
			}

			protected override Type GetRowType()
			{
				return typeof(T_PROJECTSRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				// Makes NewRow and rows loaded into this table typed rows, which the casts in the
				// typed accessors depend on.
				return new T_PROJECTSRow(builder);
			}
		}

		public class T_TASKSDataTable : DataTable
		{
			public T_TASKSDataTable() : base("T_TASKS")
			{
				AddColumn(this, "TSK_ID", typeof(int), false);
				AddColumn(this, "TSK_PRJ_ID", typeof(int), false);
				AddColumn(this, "TSK_PARENT_ID", typeof(int), true);
				AddColumn(this, "TSK_NAME", typeof(string), true);
				AddColumn(this, "TSK_DESCRIPTION", typeof(string), true);
				AddColumn(this, "TSK_CREATED", typeof(DateTime), false);
			}

			public T_TASKSRow NewT_TASKSRow()
			{
				return (T_TASKSRow)NewRow();
			}

			public T_TASKSRow FindByTSK_ID(int tskId)
			{
				return (T_TASKSRow)Rows.Find(tskId);
			}

			protected override Type GetRowType()
			{
				return typeof(T_TASKSRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new T_TASKSRow(builder);
			}
		}

		public class T_PROJECTSRow : DataRow
		{
			internal T_PROJECTSRow(DataRowBuilder builder) : base(builder)
			{
			}

			/// <summary>
			/// Read only, as the value comes from the auto-increment.
			/// </summary>
			public int PRJ_ID
			{
				get { return (int)this["PRJ_ID"]; }
			}

			public string PRJ_NAME
			{
				get { return (string)this["PRJ_NAME"]; }
				set { this["PRJ_NAME"] = value; }
			}

			public string PRJ_DESCRIPTION
			{
				// Casting a null field to string throws InvalidCastException, so check
				// IsPRJ_DESCRIPTIONNull first.
				get { return (string)this["PRJ_DESCRIPTION"]; }
				set { this["PRJ_DESCRIPTION"] = value; }
			}

			public DateTime PRJ_CREATED
			{
				get { return (DateTime)this["PRJ_CREATED"]; }
				set { this["PRJ_CREATED"] = value; }
			}

			public bool PRJ_ARCHIVAL
			{
				get { return (bool)this["PRJ_ARCHIVAL"]; }
				set { this["PRJ_ARCHIVAL"] = value; }
			}

			public bool IsPRJ_DESCRIPTIONNull()
			{
				return IsNull("PRJ_DESCRIPTION");
			}
		}

		public class T_TASKSRow : DataRow
		{
			internal T_TASKSRow(DataRowBuilder builder) : base(builder)
			{
			}

			public int TSK_ID
			{
				get { return (int)this["TSK_ID"]; }
				set { this["TSK_ID"] = value; }
			}

			public int TSK_PRJ_ID
			{
				get { return (int)this["TSK_PRJ_ID"]; }
				set { this["TSK_PRJ_ID"] = value; }
			}

			public int TSK_PARENT_ID
			{
				// Root tasks hold null here, so call IsTSK_PARENT_IDNull before reading.
				get { return (int)this["TSK_PARENT_ID"]; }
				set { this["TSK_PARENT_ID"] = value; }
			}

			public string TSK_NAME
			{
				get { return (string)this["TSK_NAME"]; }
				set { this["TSK_NAME"] = value; }
			}

			public string TSK_DESCRIPTION
			{
				get { return (string)this["TSK_DESCRIPTION"]; }
				set { this["TSK_DESCRIPTION"] = value; }
			}

			public DateTime TSK_CREATED
			{
				get { return (DateTime)this["TSK_CREATED"]; }
				set { this["TSK_CREATED"] = value; }
			}

			/// <summary>
			/// Computed columns are read only in a DataTable, hence only getters here and below.
			/// </summary>
			public string PRJ_NAME
			{
				get { return (string)this["PRJ_NAME"]; }
			}

			public string TSK_NAME_VIRT
			{
				get { return (string)this["TSK_NAME_VIRT"]; }
			}

			public bool IsTSK_PARENT_IDNull()
			{
				return IsNull("TSK_PARENT_ID");
			}

			public bool IsTSK_DESCRIPTIONNull()
			{
				return IsNull("TSK_DESCRIPTION");
			}
		}
	}
}
