using System.Collections.Generic;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit {
	/// <summary>
	/// A change setting the properties of a bag on a property holder; undo sets back the values they had.
	/// </summary>
	public class PropertyChange : Change {
		readonly IPropertyHolder mHolder;
		readonly PropertyBag mBag;
		readonly List<KeyValuePair<PropertyPath, object>> mOldValues = new List<KeyValuePair<PropertyPath, object>>();

		/// <summary>A change setting each property of bag on holder.</summary>
		public PropertyChange(IPropertyHolder holder, PropertyBag bag) {
			mHolder = holder;
			mBag = bag;
		}

		/// <summary>Remembers the current values, then sets the new ones.</summary>
		public override void Do() {
			mOldValues.Clear();
			foreach (KeyValuePair<PropertyPath, object> item in mBag) {
				mOldValues.Add(new KeyValuePair<PropertyPath, object>(item.Key, mHolder.TryGetProperty(item.Key, null)));
				mHolder.SetProperty(item.Key, item.Value);
			}
		}

		/// <summary>Sets back the remembered values.</summary>
		public override void Undo() {
			for (int i = mOldValues.Count - 1; i >= 0; i--)
				mHolder.SetProperty(mOldValues[i].Key, mOldValues[i].Value);
		}
	}
}
