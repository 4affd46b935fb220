/*
 * Defines a class with no state and only an empty public constructor.
 */
using System.Resources;

namespace TELTATRO.AlignProjectKit {
  public class Resources {

    public Resources() {
    }

  } // EndOfClass: Resources

}
