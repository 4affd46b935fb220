using System;

namespace B3.ExceptionReportingKit {
	/// <summary>Handles the exceptions that no code caught.</summary>
	public interface IExceptionController {
		/// <summary>Reports exception; the program goes on afterwards.</summary>
		void HandleException(Exception exception);
	}
}
