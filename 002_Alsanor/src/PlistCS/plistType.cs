/*
 * Plist format choice: Auto, the zero default, then binary or XML.
 */
namespace PlistCS
{
  public enum plistType
  {

    Auto,

    Binary,

    Xml

  };
}
