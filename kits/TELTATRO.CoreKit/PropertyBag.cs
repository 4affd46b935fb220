using System;
using System.Collections;
using System.Collections.Generic;

namespace TELTATRO.CoreKit {
	/// <summary>
	/// Values stored by property path. A path may be given as text, its tokens separated by the bag's delimiter:
	/// in a bag made with '_', "attribute_Name" and new PropertyPath("attribute/Name") are the same property.
	/// A property set to null holds null; one never set is missing.
	/// </summary>
	public class PropertyBag : IEnumerable<KeyValuePair<PropertyPath, object>> {
		readonly char mDelimiter;
		readonly Dictionary<string, KeyValuePair<PropertyPath, object>> mItems = new Dictionary<string, KeyValuePair<PropertyPath, object>>();

		/// <summary>A bag whose text paths are separated by '/'.</summary>
		public PropertyBag() : this(PropertyPath.DefaultDelimiter) {
		}

		/// <summary>A bag whose text paths are separated by delimiter.</summary>
		public PropertyBag(char delimiter) {
			mDelimiter = delimiter;
		}

		/// <summary>The value at the text path, or null.</summary>
		public object this[string path] {
			get { return this[new PropertyPath(path, mDelimiter)]; }
			set { this[new PropertyPath(path, mDelimiter)] = value; }
		}

		/// <summary>The value at path, or null.</summary>
		public object this[PropertyPath path] {
			get { return TryGetProperty(path, null); }
			set { mItems[KeyOf(path)] = new KeyValuePair<PropertyPath, object>(path, value); }
		}

		/// <summary>The value at path, or defaultValue when the bag has none.</summary>
		public object TryGetProperty(PropertyPath path, object defaultValue) {
			KeyValuePair<PropertyPath, object> item;
			return mItems.TryGetValue(KeyOf(path), out item) ? item.Value : defaultValue;
		}

		/// <summary>The value at the text path as text, or null.</summary>
		public string GetString(string path) {
			object value = this[path];
			return value == null ? null : value.ToString();
		}

		/// <summary>The value at the text path as a boolean, or defaultValue.</summary>
		public bool GetBoolean(string path, bool defaultValue) {
			return Value.GetBooleanValue(this[path], defaultValue);
		}

		/// <summary>The url (or url text) at the text path, or defaultValue.</summary>
		public IUrl GetUrl(string path, IUrl defaultValue) {
			object value = this[path];
			if (value is IUrl)
				return (IUrl)value;
			string s = value == null ? null : value.ToString();
			return string.IsNullOrEmpty(s) ? defaultValue : new Url(s);
		}

		/// <summary>Each property's path and value.</summary>
		public IEnumerator<KeyValuePair<PropertyPath, object>> GetEnumerator() {
			return mItems.Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		static string KeyOf(PropertyPath path) {
			return string.Join("\n", path.Tokens);
		}
	}
}
