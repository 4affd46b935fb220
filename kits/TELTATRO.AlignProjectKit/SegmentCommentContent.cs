/*
 * Names whether a segment file is source or target.
 */
namespace TELTATRO.AlignProjectKit {
  public enum SegmentFileCategory {
    /// <summary>
    /// Value zero, so an unassigned field of this type reads as NotSet.
    /// </summary>
    NotSet,
    Source,
    Target
  }
}
