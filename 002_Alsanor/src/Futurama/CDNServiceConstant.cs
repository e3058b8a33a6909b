/*
 * Constants for CDN access: two base URLs, each a format string with one {0} placeholder, a cache
 * folder name, and two manifest file names.
 */
namespace Alsanor.Futurama {
  public static class CDNServiceConstant {
    public const string MANIFEST_BASE_URL = "https://manifest.cdn.example/assets/{0}";
    public const string ASSET_BASE_URL = "http://assets.cdn.example/{0}/assets";
    public const string CACHE_FOLDER_NAME = "cdn";
    public const string MANIFEST_FILE_NAME = "manifest.json";
    public const string LOCAL_MANIFEST_FILE_NAME = "manifest.local.json";
  }
}
