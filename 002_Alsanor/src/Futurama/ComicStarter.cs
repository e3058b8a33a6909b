/*
 * Starts a comic when the scene runs. It passes the comic object to the view and starts the next
 * step on each onNextStep. It also sets both AudioService preferences to true.
 */
using UnityEngine;
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
  public class ComicStarter : MonoBehaviour
  {
    public ComicView comicView;
    public GameObject comic;
    public GameObject comicTemplate;

    void Start ()
    {
      comicView.OnComicGameObjectLoaded (comic);
      comicView.onNextStep += ((x, y) => comicView.StartNextStep ());
      Object.FindObjectOfType<AudioService> ().SetUserPreferences (true, true);
    }
  }
}
