/*
 * Unity view for the developer options screen. Its public methods raise events that the mediator
 * handles, and its option buttons show toggles. It also handles local actions: showing or hiding
 * an FPS overlay, loading a narrative viewer scene, and deleting stored files before quitting.
 * Each event starts with an empty handler, so raising one with no subscriber does nothing instead
 * of throwing. The FPS toggle handler is passed to displayFPS.Refresh on each enable and removed
 * from onToggle on disable.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
    public class DeveloperView : WireableView, IDeveloperView
    {
        public GameObject fpsHudPrefab;

        public OptionButtonView lockWorldMapMovementOption;
        public OptionButtonView hideTheShip;
        public OptionButtonView displayFPS;
        public TextMeshProUGUI infoLabel;
        
        //Actions

        public event Action onClose = () => { };
        public event Action onResetApp = () => { };
        public event Action onResetProgressMarker = () => { };
        public event Action onUnlockBoosts = () => { };
        
        public string infoLabelText
        {
            set
            {
                infoLabel.text = value;
            }
        }

        void OnEnable()
        {
            // Looks for an existing HUDFPS on each enable; whether one is found sets the state
            // passed to the toggle.
            var hud = FindObjectOfType<HUDFPS>();
            displayFPS.Refresh(hud == null, "Display FPS", "on", "off", OnToggleFPS);
        }

        void OnDisable()
        {
            displayFPS.onToggle -= OnToggleFPS;
        }

        public void RefreshLockWorldMapMovement(bool lockWorldMapMovement, string lockWorldMapMovementText, string leftOption, string rightOption, Action<bool> handler)
        {
            lockWorldMapMovementOption.Refresh(lockWorldMapMovement, lockWorldMapMovementText, leftOption, rightOption, handler);
        }

        public void RefreshHideShip(bool hide, Action<bool> handler)
        {
            hideTheShip.Refresh(hide, "Hide the ship", "on", "off", handler);
        }

        //Functions

        public void OnResetApp()
        {
            onResetApp();
        }

        public void OnClose()
        {
            onClose();
        }

        public void ResetProgressMarker()
        {
            onResetProgressMarker();
        }
        
        public void UnlockBoosts()
        {
            onUnlockBoosts();
        }
        
        public void OnToggleFPS(bool value)
        {
            if (value) {
                var hud = FindObjectOfType<HUDFPS>();
                // Only one overlay is ever created; if a HUDFPS already exists, turning the option
                // on does nothing.
                if (hud == null) {
                    var root = GameObject.FindGameObjectWithTag("UIRoot");
                    var monitor = Instantiate(fpsHudPrefab);
                    // The overlay is parented under the object tagged "UIRoot", its scale is reset
                    // to one, and it is placed at the parent's anchor point.
                    monitor.transform.SetParent(root.transform);
                    monitor.transform.localScale = Vector3.one;
                    (monitor.transform as RectTransform).anchoredPosition = Vector2.zero;
                }
            }else {
                var hud = FindObjectOfType<HUDFPS>();
                if (hud != null)
                {
                    // Turning the option off destroys the whole GameObject that carries the
                    // HUDFPS.
                    Destroy(hud.gameObject);
                }
            }
        }
            
        public void LoadNarrativeViewer()
        {
            Application.LoadLevel("StandaloneNarrativeViewer");
        }
        
        public void ResetAndQuitApp()
        {
            string persistentPath = Application.persistentDataPath;
            // Both the persistent data folder and the secure storage folder are emptied of files
            // before quitting.
            DeleteAllFiles(persistentPath);
            DeleteAllFiles(StoragePaths.SecureStoragePath);

            // Quitting happens in a coroutine 0.5 seconds later, not inside this call.
            StartCoroutine(QuitAfterDelay(0.5f));
        }

        IEnumerator QuitAfterDelay(float delay)
        {
            yield return new WaitForSeconds(delay);
            Application.Quit();
        }

        void DeleteAllFiles(string path)
        {
            // Deletes files at every depth but leaves the directory tree in place. An exception
            // from Directory or File stops the walk partway and propagates to the caller.
            foreach(string file in Directory.GetFiles(path))
            {
                File.Delete(file);
            }

            foreach(string subDir in Directory.GetDirectories(path))
            {
                DeleteAllFiles(subDir);
            }
        }
    }
}
