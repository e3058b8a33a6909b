namespace Spine
{
  /// <summary>
  /// The different types of attachments.
  /// </summary>
  public enum AttachmentType
  {
    /// <summary>
    /// Lower-case member names, so a lookup through Enum.Parse is case-sensitive by default.
    /// </summary>
    region,
    boundingbox,
    mesh,
    skinnedmesh
  }
}
