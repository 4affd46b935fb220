// Stand-in for Aspose.Slides' table, over a DrawingML a:tbl.
using System.Collections.Generic;
using System.Linq;
using A = DocumentFormat.OpenXml.Drawing;

namespace Aspose.Slides.Pptx {
	/// <summary>A table shape.</summary>
	public class TableEx : ShapeEx {
		readonly A.Table mTable;

		internal TableEx(A.Table table) {
			mTable = table;
		}

		/// <summary>The rows.</summary>
		public IList<A.TableRow> Rows { get { return mTable.Elements<A.TableRow>().ToList(); } }

		/// <summary>The columns of the grid.</summary>
		public IList<A.GridColumn> Columns { get { return mTable.TableGrid.Elements<A.GridColumn>().ToList(); } }

		/// <summary>The cell at column, row.</summary>
		public CellEx this[int column, int row] {
			get { return new CellEx(Rows[row].Elements<A.TableCell>().ElementAt(column)); }
		}
	}
}
