using System.Xml;
using TELTATRO.AppKit;
using TELTATRO.XmlKit;

namespace TELTATRO.GridViewEditorKit {
	/// <summary>
	/// A change adding or deleting a row (its node) of a <see cref="GridViewEditor"/>. A deleted node is marked
	/// Deleted when the editor marks deletions (so that its database learns of them), else taken out of the document.
	/// </summary>
	public class GridViewRowChange : Change {
		readonly GridViewEditor mEditor;
		readonly XmlNode mNode;
		readonly XmlNode mParent;
		readonly bool mAdd;
		XmlNode mNext;
		int mIndex;

		/// <summary>A change adding node (a child of parent, appended) when add, else deleting it.</summary>
		public GridViewRowChange(GridViewEditor editor, XmlNode node, XmlNode parent, bool add) {
			mEditor = editor;
			mNode = node;
			mParent = parent;
			mAdd = add;
			mIndex = editor.Rows.Count;
		}

		/// <summary>Adds or deletes the row.</summary>
		public override void Do() {
			if (mAdd)
				Insert();
			else
				Remove();
		}

		/// <summary>Deletes or adds back the row.</summary>
		public override void Undo() {
			if (mAdd)
				Remove();
			else
				Insert();
		}

		void Insert() {
			if (mNode.ParentNode == null)
				mParent.InsertBefore(mNode, mNext);
			else
				XmlNodeWrapper.RemoveAttribute(mNode, "Deleted");
			mEditor.InsertRow(mIndex, mNode);
		}

		void Remove() {
			mIndex = mEditor.Rows.IndexOf(mNode);
			mNext = mNode.NextSibling;
			if (mEditor.MarkDeleted)
				XmlNodeWrapper.SetAttribute(mNode, "Deleted", true);
			else
				mParent.RemoveChild(mNode);
			mEditor.RemoveRow(mNode);
		}
	}
}
