namespace TELTATRO.LingoMdiEditorApi {
  /// <summary>
  /// Base Lingo MDI editor command.
  /// </summary>
  public class LingoCommand: global::TELTATRO.AppKit.Command {

    /// <summary>
    /// Get the image folder containing all the images for this command.
    /// </summary>
    public override string ImageFolder {
      get {
        // Matches the "LingoMdiEditor/" prefix written into the image names of the derived
        // commands; the trailing slash is part of the value.
        return "LingoMdiEditor/";
      }
    }
  }
}
