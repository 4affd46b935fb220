using System;

namespace TELTATRO.AppKit {
	/// <summary>Marks a command of the View group.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class ViewCommandGroupAttribute : Attribute {
	}
}
