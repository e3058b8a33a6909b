/*
 * Plain struct that bundles a character id with its text, original text and key.
 */
namespace Alsanor.Futurama
{
  public struct Bark
  {
    public string characterId;
    public string text;
    public string originalText;
    public string key;
  }
}
