/*
 * Updateable lookup of tutorials and pregame tutorials by level name, each pairing a Has check
 * with its Get.
 */
namespace Alsanor.Futurama
{
    public interface ITutorialList : IUpdateable
    {
        ITutorial GetTutorial(string levelName);
        bool HasTutorial(string levelName);

        PregameTutorial GetPregameTutorial(string levelName);
        bool HasPregameTutorial(string levelName);
    }
}
