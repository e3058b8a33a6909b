namespace TMPro
{
  public enum Compute_DistanceTransform_EventTypes
  {
    Processing,
    Completed,
  }


  /// <summary>
  /// Values are explicit, so reordering members leaves stored numbers unchanged.
  /// </summary>
  public enum MaskingTypes
  {
    MaskOff = 0,
    MaskHard = 1,
    MaskSoft = 2,
  }


  public enum MaskingOffsetMode
  {
    Percentage,
    Pixel
  }


  public struct TagAttribute
  {
    public int startIndex;
    public int length;
    public int hashCode;
  }


  public struct XML_TagAttribute
  {
    public int nameHashCode;
    public int valueStartIndex;
    public int valueDecimalIndex;
    public int valueLength;
    public int valueHashCode;
  }


  /// <summary>
  /// Numeric values 1, 2 and 4 are single bits, so kinds can be combined, e.g. 1 | 4 gives 5.
  /// </summary>
  public enum TagType
  {
    None = 0,
    NumericalValue = 1,
    StringValue = 2,
    ColorValue = 4
  }


  public enum TagUnits
  {
    Pixels,
    FontUnits,
    Percentage
  }


  /// <summary>
  /// Values 0, 1 and 2 are set explicitly; Render is 0 and so the default.
  /// </summary>
  public enum TextRenderFlags
  {
    Render = 0,
    DontRender = 1,
    GetPreferredSizes = 2
  }


  // TEXT ELEMENTS
  public enum TMP_TextElementType
  {
    Character,
    Sprite
  }


  // Page Information
  public struct TMP_PageInfo
  {
    public int firstCharacterIndex;
    public int lastCharacterIndex;
    public float ascender;
    public float baseLine;
    public float descender;
  }


  // Sprite Info
  public struct TMP_SpriteInfo
  {
    public int spriteIndex;
    public int characterIndex;
    public int vertexIndex;
  }




  /// <summary>
  /// Overflow is 0, so text overflows its bounds unless another mode is chosen.
  /// </summary>
  public enum TextOverflowModes
  {
    Overflow,

    Ellipsis,

    // Masks any text outside the bounding box. 
    Masking,

    // Cuts off text past the Text Element's bounding box.
    Truncate,

    // Scrolls text to show overflow within the bounding box.
    ScrollRect,

    // Display only a page of the text within the bounding box. 
    Page
  }


  public enum TextureMappingOptions
  {
    Character = 0,
    Line,
    Paragraph,
    MatchAspect
  }
}
