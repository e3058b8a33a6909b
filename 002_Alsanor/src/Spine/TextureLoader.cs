namespace Spine
{
  /// <summary>Abstraction for loading spine textures used with a skeleton atlas.</summary>
  public interface TextureLoader
  {
    /// <summary>
    /// Unload takes object, so an implementation can accept whatever texture type its Load
    /// produced.
    /// </summary>
    void Load(AtlasPage page, string path);
    void Unload(object texture);
  }
}
