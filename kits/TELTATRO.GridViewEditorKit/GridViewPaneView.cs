using System.Linq;
using System.Windows.Forms;
using System.Xml;
using TELTATRO.AppKit;

namespace TELTATRO.GridViewEditorKit {
	/// <summary>
	/// The grid of a <see cref="GridViewEditor"/>: a row for each data node of the editor (the row's Tag).
	/// Edits of its cells run as undoable operations of the editor; the editor deletes rows.
	/// </summary>
	public class GridViewPaneView : CustomDataGridView {
		object mOldValue;

		/// <summary>A grid whose rows the editor adds.</summary>
		public GridViewPaneView() {
			AllowUserToAddRows = false;
		}

		/// <summary>The editor whose rows the grid shows.</summary>
		public GridViewEditor Editor { get; set; }

		/// <summary>The selected rows.</summary>
		public GridViewSelection Selection {
			get { return new GridViewSelection(SelectedCellRows.Select(r => r.Tag)); }
		}

		#region Rows

		/// <summary>The index among the editor's rows of the row shown at displayIndex.</summary>
		public int DisplayIndex2SrcIndex(int displayIndex) {
			return Editor.Rows.IndexOf(Rows[displayIndex].Tag as XmlNode);
		}

		/// <summary>Where the editor's row srcIndex is shown, or -1.</summary>
		public int SourceIndex2DisplayIndex(int srcIndex) {
			XmlNode node = Editor.Rows[srcIndex];
			DataGridViewRow row = Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.Tag == node);
			return row == null ? -1 : row.Index;
		}

		/// <summary>Sets the column attribute of the editor's row index to value, as an undoable operation.</summary>
		public void RunSetOperation(int index, string attribute, object value) {
			DataGridViewCell cell = this[attribute, SourceIndex2DisplayIndex(index)];
			Editor.RunSetOperation(Editor.Rows[index], attribute, value, CellValue(cell));
		}

		/// <summary>What a cell stands for: its Tag, unless that is empty or the row's node, else its value.</summary>
		static object CellValue(DataGridViewCell cell) {
			return cell.Tag == null || cell.Tag is XmlNode ? cell.Value : cell.Tag;
		}

		/// <summary>Remembers the value of a cell the user starts to edit.</summary>
		protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e) {
			base.OnCellBeginEdit(e);
			mOldValue = CellValue(this[e.ColumnIndex, e.RowIndex]);
		}

		/// <summary>Writes a cell the user changed into its node, as an undoable operation.</summary>
		protected override void OnCellValueChanged(DataGridViewCellEventArgs e) {
			base.OnCellValueChanged(e);
			if (Editor == null || Editor.Loading > 0 || e.RowIndex < 0 || e.ColumnIndex < 0)
				return;
			XmlNode node = Rows[e.RowIndex].Tag as XmlNode;
			if (node == null)
				return;
			string attribute = Columns[e.ColumnIndex].Name;
			object old = mOldValue ?? Editor.GetColumn(node, attribute);
			mOldValue = null;
			Editor.RunSetOperation(node, attribute, CellValue(this[e.ColumnIndex, e.RowIndex]), old);
		}

		#endregion
		#region Clipboard and commands

		/// <summary>The data of the selection in format: the base gives the text of the selected cells.</summary>
		public virtual object ProvideData(string format) {
			DataObject data = base.GetClipboardContent();
			return data == null ? null : data.GetData(format);
		}

		/// <summary>The clipboard data of the selection: the text of <see cref="ProvideData"/>.</summary>
		public override DataObject GetClipboardContent() {
			object text = ProvideData(DataFormats.UnicodeText);
			return text == null ? null : new DataObject(DataFormats.UnicodeText, text);
		}

		/// <summary>Leaves cutting to the editor, which deletes rows.</summary>
		protected override bool OnEditCutCommand(CommandContext cc) {
			return false;
		}

		/// <summary>Leaves deleting to the editor, which deletes rows.</summary>
		protected override bool OnEditDeleteCommand(CommandContext cc) {
			return false;
		}

		/// <summary>Pastes into the cells when the editor allows it.</summary>
		protected override bool OnEditPasteCommand(CommandContext cc) {
			return Editor != null && Editor.CanPaste && base.OnEditPasteCommand(cc);
		}

		#endregion
	}
}
