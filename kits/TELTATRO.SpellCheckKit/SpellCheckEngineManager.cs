namespace TELTATRO.SpellCheckKit {
	/// <summary>Guards the dictionaries shared by every spell checker: lock <see cref="Shared"/> while checking or loading.</summary>
	public class SpellCheckEngineManager {
		/// <summary>The one instance.</summary>
		public static SpellCheckEngineManager Shared { get; } = new SpellCheckEngineManager();

		SpellCheckEngineManager() {
		}
	}
}
