/*
 * Where an inspector button is placed: top or bottom.
 */
namespace VoxelBusters.Utility
{
  public enum eInspectorButtonPosition
  {
    TOP,
    BOTTOM
  }
}
