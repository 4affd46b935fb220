// Stand-in for PowerPoint's presentation and slide interfaces (Microsoft.Office.Interop.PowerPoint over COM).
using System.Collections;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint {
	/// <summary>A presentation.</summary>
	public interface Presentation {
		Slides Slides { get; }
		PageSetup PageSetup { get; }
		_Master SlideMaster { get; }
		MsoLanguageID DefaultLanguageID { get; set; }
		void SaveCopyAs(string fileName, PpSaveAsFileType fileFormat, MsoTriState embedTrueTypeFonts);
	}

	/// <summary>A presentation's page size, in points.</summary>
	public interface PageSetup {
		float SlideWidth { get; }
		float SlideHeight { get; }
	}

	/// <summary>A presentation's slides, from 1.</summary>
	public interface Slides : IEnumerable {
		int Count { get; }
		Slide this[int index] { get; }
	}

	/// <summary>Some slides (e.g. a slide's notes pages), from 1.</summary>
	public interface SlideRange {
		int Count { get; }
		Slide this[int index] { get; }
		Shapes Shapes { get; }
	}

	/// <summary>A slide.</summary>
	public interface Slide {
		SlideShowTransition SlideShowTransition { get; }
		MsoTriState DisplayMasterShapes { get; }
		MsoTriState FollowMasterBackground { get; }
		_Master Master { get; }
		string Name { get; }
		int SlideID { get; }
		int SlideIndex { get; }
		SlideRange NotesPage { get; }
		Shapes Shapes { get; }
		void Export(string fileName, string filterName, int scaleWidth, int scaleHeight);
	}

	/// <summary>A slide master.</summary>
	public interface _Master {
		string Name { get; }
		Shapes Shapes { get; }
	}

	/// <summary>How a slide comes in during a slide show.</summary>
	public interface SlideShowTransition {
		PpEntryEffect EntryEffect { get; }
		MsoTriState AdvanceOnClick { get; }
		MsoTriState AdvanceOnTime { get; }
		float AdvanceTime { get; }
	}
}
