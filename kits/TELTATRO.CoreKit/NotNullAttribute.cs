using System;

namespace TELTATRO.CoreKit {
	/// <summary>
	/// Marks a parameter, field or result that is never null.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.ReturnValue)]
	public sealed class NotNullAttribute : Attribute {
	}
}
