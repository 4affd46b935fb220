using System;
using System.Collections.Generic;

namespace TELTATRO.FileBrowserKit {
	/// <summary>
	/// The columns of a file browser's list: each the node property "prop/key" under a title.
	/// </summary>
	public class FileBrowserColumnList : List<FileBrowserColumnList.Column> {
		/// <summary>A column of the list.</summary>
		public class Column {
			/// <summary>The node property shown.</summary>
			public string Key { get; set; }

			/// <summary>The column title.</summary>
			public string Title { get; set; }

			/// <summary>The default width.</summary>
			public int Width { get; set; }

			/// <summary>The type of the values, for sorting.</summary>
			public Type ValueType { get; set; }
		}

		/// <summary>Adds a column of text values.</summary>
		public void Add(string key, string title, int width) {
			Add<string>(key, title, width);
		}

		/// <summary>Adds a column of T values.</summary>
		public void Add<T>(string key, string title, int width) {
			Add(new Column { Key = key, Title = title, Width = width, ValueType = typeof(T) });
		}
	}
}
