/*
 * Social service choice: one of two single services, or ALL.
 */
namespace VoxelBusters.NativePlugins.Internal
{
  public enum eSocialServiceType
  {
    TWITTER,
    FB,
    ALL
  }
}
