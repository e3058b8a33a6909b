namespace Spine
{
  /// <summary>Determines how images are blended with existing pixels when drawn.</summary>
  public enum BlendMode
  {
    /// <summary>
    /// Names are lower-case, and Enum.Parse matches case unless told to ignore it.
    /// </summary>
    normal,
    additive,
    multiply,
    screen
  }
}
