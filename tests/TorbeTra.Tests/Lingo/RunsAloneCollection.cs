using Xunit;

namespace TorbeTra.Tests.Lingo {
	/// <summary>
	/// Tests that start Lingo (the shared Application and its windows) or change the user's segmentation rules, which every
	/// splitter shares: they run alone, after the others.
	/// </summary>
	[CollectionDefinition("Runs alone", DisableParallelization = true)]
	public class RunsAloneCollection {
	}
}
