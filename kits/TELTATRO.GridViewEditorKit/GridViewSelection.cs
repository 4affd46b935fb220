using System.Collections.Generic;
using System.Linq;

namespace TELTATRO.GridViewEditorKit {
	/// <summary>
	/// The rows selected in a <see cref="GridViewPaneView"/>.
	/// </summary>
	public class GridViewSelection {
		/// <summary>The selection of the rows' items.</summary>
		public GridViewSelection(IEnumerable<object> rows) {
			Rows = rows.ToList();
		}

		/// <summary>The items of the selected rows (their nodes), in row order.</summary>
		public List<object> Rows { get; private set; }
	}
}
