using System;

namespace TELTATRO.AppKit {
	/// <summary>Marks a command of the Tools group.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class ToolsCommandGroupAttribute : Attribute {
	}
}
