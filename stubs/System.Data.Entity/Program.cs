// Stand-in for .NET Framework's System.Data.Entity.dll: Mono's copy with EF's schema resources added.
using System;
using System.Linq;
using Mono.Cecil;

namespace AddEntitySchemas {
	/// <summary>AddEntitySchemas.exe &lt;Mono's System.Data.Entity.dll&gt; &lt;EntityFramework.dll&gt; &lt;output&gt;: copies the first with the second's System.Data.Resources.* resources added.</summary>
	static class Program {
		const string Prefix = "System.Data.Resources.";

		static int Main(string[] args) {
			if (args.Length != 3) {
				Console.Error.WriteLine("Usage: AddEntitySchemas.exe <System.Data.Entity.dll> <EntityFramework.dll> <output>");
				return 1;
			}
			using (AssemblyDefinition target = AssemblyDefinition.ReadAssembly(args[0]))
			using (AssemblyDefinition source = AssemblyDefinition.ReadAssembly(args[1])) {
				var present = target.MainModule.Resources.Select(r => r.Name).ToList();
				foreach (EmbeddedResource resource in source.MainModule.Resources.OfType<EmbeddedResource>())
					if (resource.Name.StartsWith(Prefix, StringComparison.Ordinal) && !present.Contains(resource.Name))
						target.MainModule.Resources.Add(new EmbeddedResource(resource.Name, ManifestResourceAttributes.Public, resource.GetResourceData()));
				target.Write(args[2]);
			}
			return 0;
		}
	}
}
