using System;

namespace TELTATRO.LingoTranslationMemoryInterfaceKit {
	/// <summary>A language of a translation memory, named by its xml:lang code; codes compare without case.</summary>
	public class TMLanguage : IComparable {
		/// <summary>The language with the code.</summary>
		public TMLanguage(string code) {
			Code = code ?? "";
		}

		/// <summary>The code, such as en-US.</summary>
		public string Code { get; }

		/// <summary>Orders by code.</summary>
		public int CompareTo(object obj) {
			return string.Compare(Code, obj is TMLanguage ? ((TMLanguage)obj).Code : null, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>Whether obj is a language with the same code.</summary>
		public override bool Equals(object obj) {
			return obj is TMLanguage && CompareTo(obj) == 0;
		}

		/// <inheritdoc/>
		public override int GetHashCode() {
			return Code.ToLowerInvariant().GetHashCode();
		}

		/// <summary>The code.</summary>
		public override string ToString() {
			return Code;
		}
	}
}
