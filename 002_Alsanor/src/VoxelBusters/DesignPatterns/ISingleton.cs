/*
 * Singleton contract that requires only a ForceDestroy method.
 */
namespace VoxelBusters.DesignPatterns
{
  // SINGLETON INTERFACES
  public interface ISingleton
  {
    void ForceDestroy();
  }
}
