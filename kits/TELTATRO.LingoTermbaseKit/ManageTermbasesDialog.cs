/*
 * Lists the controller's termbases in a grid with a Use checkbox, Name and Location per row, and
 * sends button clicks to create, rename, delete, edit, import or export them. Each row's Tag holds
 * its ITermbase, so handlers read the termbase back from the row, not from the cell text.
 * OnDialogInit fills the grid from TermbaseAdminController, and the Create, Rename and Delete
 * handlers call it, so it must be set before the dialog runs. OnUpdateUI enables buttons from the
 * selection: Delete only when every selected row is Local, Edit and Rename only for exactly one
 * row.
 */
using System;
using System.Windows.Forms;
using System.Linq;

using TELTATRO.AppKit;
using TELTATRO.CoreKit;

namespace TELTATRO.LingoTermbaseKit;

public class ManageTermbasesDialog : Dialog
{
	private System.ComponentModel.IContainer components;
	private Button mClose;
	private CustomDataGridView mTable;
	private Label label2;
	private Button mAdd;
	private Button mRemove;
	private Button mEdit;
	private Button mRename;
	private Button mImport;
	private Button mExport;

	private System.Windows.Forms.ToolTip toolTipCreate;
	private System.Windows.Forms.ToolTip toolTipDelete;
	private System.Windows.Forms.ToolTip toolTipRename;
	private System.Windows.Forms.ToolTip toolTipEdit;
	private System.Windows.Forms.ToolTip toolTipImport;
	private System.Windows.Forms.ToolTip toolTipExport;

	public ManageTermbasesDialog()
	{
		InitializeComponent();
		HelpSystemCSHID = "Manage_Termbases_Dialog";
		
		LoadColumns();
	}

	public ITermbaseAdminController TermbaseAdminController { get; set; }

	/// <summary>
	/// Reads the termbase tagged on the first selected row, or null when nothing is selected; the
	/// setter writes into that same row's Tag, so it needs a selected row.
	/// </summary>
	protected ITermbase CurrentTermbase
	{
		get
		{
			return mTable.SelectedRows.Count == 0 ? 
				null : mTable.SelectedRows[0].Tag as ITermbase;
		}
		set
		{
			mTable.SelectedRows[0].Tag = value;
		}
	}

	protected override void OnAcceptInput(EventArgs e)
	{
		base.OnAcceptInput(e);
	}

	/// <summary>
	/// AddRow and the click handlers look cells up by the names Use, Name and Location set here, so
	/// renaming a column here breaks them.
	/// </summary>
	private void LoadColumns()
	{
		mTable.Rows.Clear();
		mTable.Columns.Clear();

		mTable.AllowUserToAddRows = false;
		mTable.AllowUserToResizeColumns = true;
		mTable.AllowUserToAddRows = false;
		mTable.AllowUserToResizeRows = false;
		mTable.AllowUserToOrderColumns = true;

		mTable.BorderStyle = BorderStyle.Fixed3D;
		mTable.MultiSelect = true;
		mTable.RowHeadersVisible = false;
		mTable.BackgroundColor = System.Drawing.Color.White;
		mTable.GridColor = mTable.BackgroundColor;
		mTable.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
		mTable.CellContentClick += mTable_CellContentClick;

		mTable.CellDoubleClick += mTable_CellDoubleClick;

		var cbcol = new DataGridViewCheckBoxColumn();
		cbcol.HeaderText = "Use";
		cbcol.Name = "Use";
		cbcol.Resizable = DataGridViewTriState.NotSet;
		cbcol.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
		cbcol.ReadOnly = false;
		mTable.Columns.Add(cbcol);

		var tbcol1 = new DataGridViewTextBoxColumn();
		tbcol1.HeaderText = "Name";
		tbcol1.Name = "Name";
		tbcol1.Resizable = DataGridViewTriState.True;
		tbcol1.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
		tbcol1.ReadOnly = true;
		mTable.Columns.Add(tbcol1);

		var tbcol2 = new DataGridViewTextBoxColumn();
		tbcol2.HeaderText = "Location";
		tbcol2.Name = "Location";
		tbcol2.Resizable = DataGridViewTriState.True;
		tbcol2.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
		tbcol2.ReadOnly = true;
		mTable.Columns.Add(tbcol2);

		mTable.AddFillerColumn();
	}

	private void mTable_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
	{
		// An index of -1 is a header cell, which must not trigger Edit.
		if (e.ColumnIndex == -1 || e.RowIndex == -1)
			return;

		// Routes the double-click through the Edit button, so it runs the same OnControlClicked
		// branch.
		this.mEdit.PerformClick();
	}

	private void mTable_CellContentClick(object sender, DataGridViewCellEventArgs e)
	{
		// Only a click on the checkbox cell of a real row changes a termbase.
		if ((e.ColumnIndex != mTable.Columns["Use"].Index) ||
				(e.RowIndex < 0 || e.RowIndex >= mTable.RowCount))
			return;
		var cell = (mTable as CustomDataGridView)[e.ColumnIndex, e.RowIndex] as DataGridViewCheckBoxCell;
		// EditedFormattedValue gives the box's new state while the cell is still in edit; Value
		// keeps the old state until the edit is committed.
		var isChecked = (bool)cell.EditedFormattedValue;
		var tb = cell.OwningRow.Tag as ITermbase;
		tb.IsActive = isChecked;
	}

	protected override bool OnControlClicked(Control c)
	{
		// Add new termbase
		if (c == mAdd)
		{
			using (var dialog = new NewTermbaseDialog())
			{
				// Passing every existing name lets the name dialog reject duplicates and pick a
				// free default.
				dialog.UsedNames = new StringList(
					from t in TermbaseAdminController.Termbases 
					select t.Name);
				var result = dialog.Run(this);
				if (result == DialogResult.Cancel)
					return true;

				// The row is added only after the controller has created the termbase, so the row
				// holds the returned object.
				var tb = TermbaseAdminController.AddTermbaseWithName(dialog.NewTermbaseName);
				AddRow(tb);
			}
			return true;
		}
		// Rename current termbase
		else if (c == mRename)
		{
			var newName = string.Empty;
			using (var dialog = new NewTermbaseDialog())
			{
				dialog.NewTermbaseName = this.CurrentTermbase.Name;
				dialog.UsedNames = new StringList(
					from tb in TermbaseAdminController.Termbases 
					select tb.Name);
				var result = dialog.Run(this);
				if (result == DialogResult.Cancel)
					return true;
				newName = dialog.NewTermbaseName;
			}
			if (newName == this.CurrentTermbase.Name)
				return true;

			// RenameTermbase returns the termbase to keep, which replaces the row's Tag; the Name
			// cell is updated by hand because the grid holds copies of the values.
			this.CurrentTermbase = TermbaseAdminController.RenameTermbase(CurrentTermbase, newName);
			mTable.SelectedRows[0].Cells["Name"].Value = newName;
			return true;
		}
		// Remove current termbase
		else if (c == mRemove)
		{
			if (UA.ConfirmOKCancel(
						"This will delete the highlighted Termbase(s) and all contained data.  Do you want to proceed?"))
				RemoveSelectedTermbases();

			return true;
		}
		// Edit current termbase
		else if (c == mEdit)
		{
			// Only a concrete Termbase has a SourceUrl to open; any other ITermbase leaves the
			// dialog open with nothing done.
			if (!(this.CurrentTermbase is Termbase termbase))
				return true;
			else
			{
				var applicator = this.FindCallerEditor();
				// The termbase is opened from the root editor, and the handler returns whatever
				// OpenContainedEditor reports.
				applicator = applicator.RootEditor;
				return applicator.OpenContainedEditor(termbase.SourceUrl);
			}
		}
		else if (c == mExport)
		{
			using (var dialog = new TBXExportDialog())
			{
				dialog.TermbaseAdminController = this.TermbaseAdminController;
				var result = dialog.Run(this);
				if (result == DialogResult.Cancel)
					return true;
			}
			return true;
		}
		else if (c == mImport)
		{
			using(var dialog = new TBXImportDialog())
			{
				dialog.TermbaseAdminController = this.TermbaseAdminController;
				dialog.Run(this);
				// After the import, an editor already showing the destination termbase gets a
				// FileReloadCommand so that it shows the imported data.
				var source = dialog.DestinationTermbase.SourceUrl;
				var caller = this.FindCallerEditor();
				if(caller != null)
				{
					var root = caller.RootEditor;
					caller = root.FindContainedEditor(source);
					if(caller != null)
						CommandRouter.TryInvoke(caller, this, new FileReloadCommand());
				}
			}
			return true;
		}
		else if (c == mTable)
			return true;

		return base.OnControlClicked(c);
	}

	protected override void OnDialogInit(EventArgs e)
	{
		base.OnDialogInit(e);
		LoadData();
	}

	private void LoadData()
	{
		// InSetControl stays raised for the whole fill and is lowered in finally, even when
		// enumerating the termbases throws.
		this.InSetControl++;
		try
		{
			mTable.Rows.Clear();

			foreach (var tb in TermbaseAdminController.Termbases)
				AddRow(tb);
		}
		finally
		{
			this.InSetControl--;
		}
	}

	private void AddRow(ITermbase termbase)
	{
		// Rows.Add() returns the new index, which is used to fetch the row and fill its cells by
		// column name.
		var rowIndex = mTable.Rows.Add();
		var row = mTable.Rows[rowIndex];

		row.Cells["Use"].Value = termbase.IsActive;
		row.Cells["Name"].Value = termbase.Name;
		row.Cells["Location"].Value = termbase.Location;
		row.Tag = termbase;
	}

	protected override void OnValidateInput(System.ComponentModel.CancelEventArgs e)
	{
		base.OnValidateInput(e);
	}

	protected override void OnUpdateUI(Control c)
	{
		base.OnUpdateUI(c);
		// Import and Export need at least one termbase row.
		mImport.Enabled = mExport.Enabled = mTable.RowCount > 0;
		mRemove.Enabled = mTable.SelectedRows.Count > 0 && OnlyLocalSelected();
		mEdit.Enabled = mRename.Enabled = (mTable.SelectedRows.Count == 1);
	}

	/// <summary>
	/// Returns true for an empty selection, and false as soon as a selected row has no ITermbase
	/// tag or a Location other than exactly "Local".
	/// </summary>
	bool OnlyLocalSelected()
	{
		foreach (DataGridViewRow row in mTable.SelectedRows)
		{
			var rowCell = row.Tag as ITermbase;
			if (rowCell == null || rowCell.Location != "Local")
				return false;
		}
		return true;
	}

	/// <summary>
	/// Each selected termbase is removed from the controller first, and then all selected grid rows
	/// are dropped in one call.
	/// </summary>
	private void RemoveSelectedTermbases()
	{
		foreach (DataGridViewRow row in mTable.SelectedRows)
		{
			var tb = row.Tag as ITermbase;
			TermbaseAdminController.RemoveTermbase(tb);
		}
		mTable.RemoveSelectedRows();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		System.Drawing.StringFormat stringFormat1 = new System.Drawing.StringFormat();
		this.mClose = new System.Windows.Forms.Button();
		this.mTable = new TELTATRO.AppKit.CustomDataGridView();
		this.label2 = new System.Windows.Forms.Label();
		this.mAdd = new System.Windows.Forms.Button();
		this.mRemove = new System.Windows.Forms.Button();
		this.mEdit = new System.Windows.Forms.Button();
		this.mRename = new System.Windows.Forms.Button();
		this.mImport = new System.Windows.Forms.Button();
		this.mExport = new System.Windows.Forms.Button();
		this.toolTipCreate = new System.Windows.Forms.ToolTip();
		this.toolTipDelete = new System.Windows.Forms.ToolTip();
		this.toolTipEdit = new System.Windows.Forms.ToolTip();
		this.toolTipRename = new System.Windows.Forms.ToolTip();
		this.toolTipImport = new System.Windows.Forms.ToolTip();
		this.toolTipExport = new System.Windows.Forms.ToolTip();
		((System.ComponentModel.ISupportInitialize)(this.mTable)).BeginInit();
		this.SuspendLayout();
		// 
		// mClose
		// 
		this.mClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.mClose.DialogResult = System.Windows.Forms.DialogResult.OK;
		this.mClose.Location = new System.Drawing.Point(339, 268);
		this.mClose.Name = "mClose";
		this.mClose.Size = new System.Drawing.Size(75, 23);
		this.mClose.TabIndex = 8;
		this.mClose.Text = "Close";
		// 
		// mTable
		// 
		this.mTable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
		this.mTable.AutoCommitCheckBoxes = false;
		this.mTable.AutoPatchHeaderCellsWithNonBreakingSpaces = true;
		this.mTable.AutoSaveSettings = true;
		this.mTable.AutoSelectOnRightClick = true;
		this.mTable.BackgroundColor = System.Drawing.Color.White;
		this.mTable.BorderColor = System.Drawing.Color.DarkGray;
		this.mTable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
		this.mTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
		this.mTable.DisplayRowIndeces = false;
		this.mTable.HandleClipboardCommands = true;
		this.mTable.ListValueColumn = null;
		this.mTable.Location = new System.Drawing.Point(12, 25);
		this.mTable.Name = "mTable";
		this.mTable.RemoveRowsOnDelete = false;
		this.mTable.RemoveSelectedRowsOnDelete = false;
		stringFormat1.Alignment = System.Drawing.StringAlignment.Far;
		stringFormat1.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
		stringFormat1.LineAlignment = System.Drawing.StringAlignment.Center;
		stringFormat1.Trimming = System.Drawing.StringTrimming.Character;
		this.mTable.RowIndexFormat = stringFormat1;
		this.mTable.RowIndexFormatRightMargin = 5;
		this.mTable.RowTemplate.Height = 21;
		this.mTable.SaveColumnOrder = true;
		this.mTable.SaveUniqueColumnOrder = true;
		this.mTable.ShowColumnHeaderContextMenu = false;
		this.mTable.Size = new System.Drawing.Size(321, 237);
		this.mTable.SupportsFind = false;
		this.mTable.SupportsReplace = false;
		this.mTable.SyncXml = false;
		this.mTable.SyncXmlChild = "Node";
		this.mTable.SyncXmlFromChildValues = false;
		this.mTable.SyncXmlRoot = "Root";
		this.mTable.TabIndex = 1;
		this.mTable.UpdateSelectedCheckBoxesInBulk = false;
		this.mTable.WithinInit = false;
		// 
		// label2
		// 
		this.label2.AutoSize = true;
		this.label2.Location = new System.Drawing.Point(12, 9);
		this.label2.Name = "label2";
		this.label2.Size = new System.Drawing.Size(108, 13);
		this.label2.TabIndex = 0;
		this.label2.Text = "Available Termbases:";
		// 
		// mAdd
		// 
		this.mAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.mAdd.Location = new System.Drawing.Point(339, 25);
		this.mAdd.Name = "mAdd";
		this.mAdd.Size = new System.Drawing.Size(75, 23);
		this.mAdd.TabIndex = 2;
		this.mAdd.Text = "Create...";
		this.toolTipCreate.SetToolTip(this.mAdd, "Create a new Termbase");
		// 
		// mRemove
		// 
		this.mRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.mRemove.Location = new System.Drawing.Point(339, 54);
		this.mRemove.Name = "mRemove";
		this.mRemove.Size = new System.Drawing.Size(75, 23);
		this.mRemove.TabIndex = 3;
		this.mRemove.Text = "Delete";
		this.toolTipDelete.SetToolTip(this.mRemove, "Delete highlighted Termbase(s) and all contained data");
		// 
		// mEdit
		// 
		this.mEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.mEdit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.mEdit.Location = new System.Drawing.Point(339, 112);
		this.mEdit.Name = "mEdit";
		this.mEdit.Size = new System.Drawing.Size(75, 23);
		this.mEdit.TabIndex = 5;
		this.mEdit.Text = "Edit";
		this.toolTipRename.SetToolTip(this.mEdit, "Edit highlighted Termbase");
		// 
		// mRename
		// 
		this.mRename.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.mRename.Location = new System.Drawing.Point(339, 83);
		this.mRename.Name = "mRename";
		this.mRename.Size = new System.Drawing.Size(75, 23);
		this.mRename.TabIndex = 4;
		this.mRename.Text = "Rename...";
		this.toolTipEdit.SetToolTip(this.mRename, "Rename highlighted Termbase");
		// 
		// mImport
		// 
		this.mImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.mImport.Location = new System.Drawing.Point(12, 268);
		this.mImport.Name = "mImport";
		this.mImport.Size = new System.Drawing.Size(108, 23);
		this.mImport.TabIndex = 6;
		this.mImport.Text = "Import TBX-Basic...";
		this.toolTipImport.SetToolTip(this.mImport, "Import Termbase from TBX-Basic File");
		// 
		// mExport
		// 
		this.mExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.mExport.Location = new System.Drawing.Point(126, 268);
		this.mExport.Name = "mExport";
		this.mExport.Size = new System.Drawing.Size(108, 23);
		this.mExport.TabIndex = 7;
		this.mExport.Text = "Export TBX-Basic...";
		this.toolTipExport.SetToolTip(this.mExport, "Export Termbase to TBX-Basic File");
		// 
		// ManageTermbasesDialog
		// 
		this.CancelButton = this.mClose;
		this.ClientSize = new System.Drawing.Size(426, 303);
		this.Controls.Add(this.mExport);
		this.Controls.Add(this.mImport);
		this.Controls.Add(this.mRename);
		this.Controls.Add(this.mEdit);
		this.Controls.Add(this.mRemove);
		this.Controls.Add(this.mAdd);
		this.Controls.Add(this.label2);
		this.Controls.Add(this.mTable);
		this.Controls.Add(this.mClose);
		this.MinimizeBox = false;
		this.MinimumSize = new System.Drawing.Size(442, 339);
		this.Name = "ManageTermbasesDialog";
		this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
		this.Text = "Manage Termbases";
		((System.ComponentModel.ISupportInitialize)(this.mTable)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();
	}
}
