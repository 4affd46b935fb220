namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>A view showing translations.</summary>
	public interface ILingoTranslationView {
		/// <summary>Whether the translations may not be changed.</summary>
		bool ReadOnly { get; }
	}
}
