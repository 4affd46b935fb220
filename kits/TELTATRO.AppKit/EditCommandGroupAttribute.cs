using System;

namespace TELTATRO.AppKit {
	/// <summary>Marks a command of the Edit group.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class EditCommandGroupAttribute : Attribute {
	}
}
