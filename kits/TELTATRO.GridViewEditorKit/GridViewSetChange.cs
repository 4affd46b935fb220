using System.Xml;
using TELTATRO.AppKit;

namespace TELTATRO.GridViewEditorKit {
	/// <summary>
	/// A change setting a column of a row of a <see cref="GridViewEditor"/>; undo sets back the value it had.
	/// </summary>
	public class GridViewSetChange : Change {
		readonly GridViewEditor mEditor;
		readonly XmlNode mNode;
		readonly string mAttribute;
		readonly object mValue;
		readonly object mOldValue;

		/// <summary>A change setting the column attribute of the row of node from oldValue to value.</summary>
		public GridViewSetChange(GridViewEditor editor, XmlNode node, string attribute, object value, object oldValue) {
			mEditor = editor;
			mNode = node;
			mAttribute = attribute;
			mValue = value;
			mOldValue = oldValue;
		}

		/// <summary>Sets the new value.</summary>
		public override void Do() {
			mEditor.SetRow(mNode, mAttribute, mValue);
		}

		/// <summary>Sets the old value.</summary>
		public override void Undo() {
			mEditor.SetRow(mNode, mAttribute, mOldValue);
		}
	}
}
