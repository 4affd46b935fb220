// Stand-in for PowerPoint's shape interfaces (Microsoft.Office.Interop.PowerPoint over COM).
using System.Collections;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint {
	/// <summary>A slide's shapes, from 1.</summary>
	public interface Shapes : IEnumerable {
		int Count { get; }
		Shape this[int index] { get; }
	}

	/// <summary>A shape on a slide.</summary>
	public interface Shape {
		AnimationSettings AnimationSettings { get; }
		FillFormat Fill { get; }
		LineFormat Line { get; }
		Adjustments Adjustments { get; }
		GroupShapes GroupItems { get; }
		float Left { get; }
		float Top { get; }
		float Width { get; }
		float Height { get; }
		MsoTriState HasTextFrame { get; }
		TextFrame TextFrame { get; }
		MsoTriState HasTable { get; }
		Table Table { get; }
		int ZOrderPosition { get; }
		string Name { get; }
		MsoShapeType Type { get; }
		MsoAutoShapeType AutoShapeType { get; }
		MsoTriState HorizontalFlip { get; }
		MsoTriState VerticalFlip { get; }
		MsoTriState Visible { get; set; }
		void Export(string pathName, PpShapeFormat filter, int scaleWidth, int scaleHeight, PpExportMode exportMode);
	}

	/// <summary>The shapes of a group, from 1.</summary>
	public interface GroupShapes {
		int Count { get; }
		Shape this[int index] { get; }
	}

	/// <summary>A shape's adjustment values (e.g. callout handles), from 1.</summary>
	public interface Adjustments {
		int Count { get; }
		float this[int index] { get; }
	}

	/// <summary>A shape's animation.</summary>
	public interface AnimationSettings {
		MsoTriState Animate { get; }
		PpEntryEffect EntryEffect { get; }
		int AnimationOrder { get; }
		PpAdvanceMode AdvanceMode { get; }
	}

	/// <summary>A shape's fill.</summary>
	public interface FillFormat {
		MsoTriState Visible { get; }
		float Transparency { get; }
		ColorFormat ForeColor { get; }
	}

	/// <summary>A shape's outline.</summary>
	public interface LineFormat {
		MsoTriState Visible { get; }
		float Transparency { get; }
		float Weight { get; }
		ColorFormat ForeColor { get; }
	}

	/// <summary>A colour.</summary>
	public interface ColorFormat {
		int RGB { get; }
	}

	/// <summary>A table shape's table.</summary>
	public interface Table {
		/// <summary>
		/// Columns here can only be enumerated; PowerPoint's also has Count and Item by index, from
		/// 1.
		/// </summary>
		Columns Columns { get; }
	}

	/// <summary>A table's columns.</summary>
	public interface Columns : IEnumerable {
	}

	/// <summary>A table column.</summary>
	public interface Column {
		CellRange Cells { get; }
	}

	/// <summary>A column's cells.</summary>
	public interface CellRange : IEnumerable {
	}

	/// <summary>A table cell.</summary>
	public interface Cell {
		Shape Shape { get; }
	}
}
