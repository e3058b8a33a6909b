/*
 * JSON token kinds; CURLY_OPEN is zero, so NONE is not the default.
 */
namespace VoxelBusters.Utility
{
  using UnityEngine;

  public enum eJSONToken
  {
    CURLY_OPEN,
    CURLY_CLOSE,
    SQUARED_OPEN,
    SQUARED_CLOSE,
    COLON,
    COMMA,
    STRING,
    NUMBER,
    WHITE_SPACE,
    TRUE,
    FALSE,
    NULL,
    NONE
  }
}
