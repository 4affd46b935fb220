// Stand-in for Aspose.Slides' field, over a DrawingML a:fld.
using A = DocumentFormat.OpenXml.Drawing;

namespace Aspose.Slides.Pptx {
	/// <summary>A text field (slide number, date, ...).</summary>
	public class FieldEx {
		readonly A.Field mField;

		internal FieldEx(A.Field field) {
			mField = field;
		}

		/// <summary>The field's type (e.g. slidenum).</summary>
		public string Type {
			get { return mField.Type?.Value; }
			set { mField.Type = value; }
		}
	}
}
