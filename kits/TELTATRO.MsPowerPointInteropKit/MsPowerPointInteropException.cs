/*
 * Exception types for this kit; the NoTranslation subtype is what Convert throws for a value it
 * cannot map.
 */
using System;

namespace TELTATRO.MsPowerPointInteropKit {

  public class MsPowerPointInteropException :
    Exception {

    public MsPowerPointInteropException() {
    }

    public MsPowerPointInteropException(string msg) :
      base(msg) {
    }
  }

  public class NoTranslationMsPowerPointInteropException :
    MsPowerPointInteropException {

    public NoTranslationMsPowerPointInteropException() {
    }

    public NoTranslationMsPowerPointInteropException(string msg) :
      base(msg) {
    }
  }
}
