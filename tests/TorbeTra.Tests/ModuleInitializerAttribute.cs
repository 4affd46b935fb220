using System;

namespace System.Runtime.CompilerServices {
	/// <summary>The compiler's module initializer attribute, which .NET Framework 4.8 lacks.</summary>
	[AttributeUsage(AttributeTargets.Method, Inherited = false)]
	sealed class ModuleInitializerAttribute : Attribute {
	}
}
