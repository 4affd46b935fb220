/*
 * Shows translation suggestions in a WinForms grid with four read-only columns: match rank, source
 * text, translation and source TM. Each suggestion fills one row. The suggestion object is kept in
 * the row's Tag and its source and target segments in the matching cells' Tags. The constructor
 * runs Init, which builds the columns and the context menu. LoadSuggestions then replaces all rows
 * and trims or restores the menu items depending on whether anything arrived. Cut, copy and paste
 * are disabled on the grid, while delete is left to the base grid's default handling.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.AccessControl;

using TELTATRO.AppKit;
using TELTATRO.CoreKit;


namespace TELTATRO.LingoEditorKit
{
	public class SuggestionsDataGridView : TELTATRO.AppKit.CustomDataGridView
	{
		public SuggestionsDataGridView(): base()
		{
			Init();
		}

		/// <summary>
		/// Rows and columns are cleared first, so calling Init again rebuilds the same four columns
		/// instead of appending duplicates. Layout stays suspended during setup and is resumed in
		/// the finally block even if a step throws. An existing context menu is kept, because
		/// BuildContextMenu returns early when one is already assigned.
		/// </summary>
		public void Init()
		{
			try
			{
				SuspendLayout();
				Rows.Clear();
				Columns.Clear();

				AllowUserToAddRows = false;
				AllowUserToDeleteRows = false;
				AllowUserToOrderColumns = false;
				AllowUserToResizeColumns = true;
				AllowUserToResizeRows = false;
				BackgroundColor = System.Drawing.Color.White;
				RowHeadersVisible = true;
				DisplayRowIndeces = true;

				SelectionMode = DataGridViewSelectionMode.FullRowSelect;
				MultiSelect = false;
				AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;

				// Wrapping cells combined with AllCells row autosizing let long segments grow the
				// row height instead of being clipped.
				DataGridViewCellStyle wrapStyle = new DataGridViewCellStyle { WrapMode = System.Windows.Forms.DataGridViewTriState.True };
				DefaultCellStyle = wrapStyle;

				DataGridViewTextBoxColumn rankCol = new DataGridViewTextBoxColumn();
				rankCol.Name = "Rank";
				rankCol.HeaderText = "% Match";
				// Rank keeps a fixed width, Source and Translation split the remaining width
				// through Fill, and the SourceTM column sizes to its content.
				rankCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
				rankCol.Resizable = DataGridViewTriState.True;
				rankCol.SortMode = DataGridViewColumnSortMode.NotSortable;
				rankCol.ReadOnly = true;
				Columns.Add(rankCol);

				DataGridViewTextBoxColumn originalCol = new DataGridViewTextBoxColumn();
				originalCol.Name = "Source";
				originalCol.HeaderText = "Source";
				originalCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				originalCol.Resizable = DataGridViewTriState.True;
				originalCol.SortMode = DataGridViewColumnSortMode.NotSortable;
				originalCol.ReadOnly = true;
				Columns.Add(originalCol);

				DataGridViewTextBoxColumn translationCol = new DataGridViewTextBoxColumn();
				translationCol.Name = "Translation";
				translationCol.HeaderText = "Translation";
				translationCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
				translationCol.Resizable = DataGridViewTriState.True;
				translationCol.SortMode = DataGridViewColumnSortMode.NotSortable;
				translationCol.ReadOnly = true;
				Columns.Add(translationCol);

				DataGridViewTextBoxColumn tmNameCol = new DataGridViewTextBoxColumn();
				tmNameCol.Name = "SourceTM";
				tmNameCol.HeaderText = "Source TM";
				tmNameCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
				tmNameCol.Resizable = DataGridViewTriState.True;
				tmNameCol.ReadOnly = true;
				Columns.Add(tmNameCol);

				BuildContextMenu();
			}
			finally
			{
				ResumeLayout();
			}
		}

		/// <summary>
		/// The cell lookups by "Rank", "Source", "Translation" and "SourceTM" depend on the column
		/// Names set in Init. A null or empty result shows the empty note and removes all context
		/// menu items. Otherwise the delete and edit commands are restored before the rows are
		/// added.
		/// </summary>
		public void LoadSuggestions(IEnumerable<ITranslationSuggestion> result)
		{
			Rows.Clear();
			if (result == null || result.Count() == 0)
			{
				SetEmptyNote("(no suggestions found)");
				RebuildContextMenu(false);
			}
			else
			{
				try
				{
					RebuildContextMenu(true);
					// The counter stays raised while rows are being added and is lowered in the
					// finally block, so it returns to its previous value even if a suggestion
					// throws partway through.
					mInLoad++;

					foreach (ITranslationSuggestion ts in result)
					{
						// The empty note is cleared before the first row is added; calls on later
						// rows repeat the same reset.
						ResetEmptyNote();

						int newRowIdx = Rows.Add();
						DataGridViewRow newRow = Rows[newRowIdx];

						newRow.Tag = ts;

						// Set values
						newRow.Cells["Rank"].Value = ts.Rank;
						newRow.Cells["Source"].Value = ts.SourceSegment.DisplayString;
						newRow.Cells["Translation"].Value = ts.TargetSegment.DisplayString;
						newRow.Cells["SourceTM"].Value = ts.TmSource;

						// Adding segments to tag as TranslationSegment item for eventual inline tag replacements
						newRow.Cells["Source"].Tag = ts.SourceSegment;
						newRow.Cells["Translation"].Tag = ts.TargetSegment;
					}
				}
				finally
				{
					mInLoad--;
				}
			}
		}

		/// <summary>
		/// While the command state is being updated, the menu entry is disabled. In both phases,
		/// returning true reports the command as handled, so the base grid's own cut never runs;
		/// the copy and paste handlers below follow the same pattern.
		/// </summary>
		protected override bool OnEditCutCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				cc.Enabled = false;
				return true;
			}

			// No clipboard operations on suggestion grid
			return true;
		}

		protected override bool OnEditCopyCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				cc.Enabled = false;
				return true;
			}

			// No clipboard operations on suggestion grid
			return true;
		}

		protected override bool OnEditPasteCommand(CommandContext cc)
		{
			if (cc.InUpdate)
			{
				cc.Enabled = false;
				return true;
			}

			// No clipboard operations on suggestion grid
			return true;
		}


		/// <summary>
		/// Returning false in both the update and execute phases leaves delete to the base grid's
		/// handling, unlike cut, copy and paste.
		/// </summary>
		protected override bool OnEditDeleteCommand(CommandContext cc)
		{
			// Enable default delete action
			return false;
		}

		/// <summary>
		/// Only builds a menu when none is assigned, so a menu set earlier survives; subclasses can
		/// override this to supply different items.
		/// </summary>
		protected virtual void BuildContextMenu()
		{
			if (ContextMenuStrip != null)
				return;

			ContextMenuStrip cms = new ContextMenuStrip();
			cms.Items.Clear();
			new EditDeleteSuggestionCommand().AddTo(this, cms);
			new EditTextSuggestionCommand().AddTo(this, cms);
			ContextMenuStrip = cms;
		}

		/// <summary>
		/// Does nothing if no menu exists. Otherwise it clears the items and re-adds delete and
		/// edit only when the flag is true, which leaves an empty menu when there are no
		/// suggestions.
		/// </summary>
		private void RebuildContextMenu(bool hasSuggesionAndCanDelete)
		{
			if (ContextMenuStrip == null)
				return;

			ContextMenuStrip.Items.Clear();
			if (hasSuggesionAndCanDelete)
			{
				new EditDeleteSuggestionCommand().AddTo(this, ContextMenuStrip);
				new EditTextSuggestionCommand().AddTo(this, ContextMenuStrip);
			}
		}
	}
}
