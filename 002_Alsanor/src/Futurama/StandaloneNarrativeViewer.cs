/*
 * A standalone menu that plays comics and modal dialogs defined in the world configuration. Start
 * finds the comic, modal, localization, audio and asset services in the scene, loads the world and
 * CDN JSON from Resources, builds the world and language buttons, and selects English. Choosing a
 * world stores _currentWorld and rebuilds the comic and modal grids for that world. Choosing a
 * comic or modal hides this menu and shows the matching view. After each comic part and after each
 * modal, CleanUp runs. The next comic part then plays, or the menu returns once all parts are
 * done.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;
using Alsanor.Foundation.Json;
using System.Linq;
using UnityEngine.SceneManagement;

namespace Alsanor.Futurama
{
    public class StandaloneNarrativeViewer : MonoBehaviour
    {
        private const string WORLDCONFIG_PATH = "Configuration/worlds";
        private const string CDNCONFIG_PATH = "Configuration/cdn";

        public GameObject worldButtonGrid, comicButtonGrid, modalButtonGrid, languageButtonGrid;
        public GameObject buttonPrefab;

        IWorldConfig _worldConfig;
        /// <summary>
        /// A value of -1 means no world is chosen yet. The comic and modal grids are only built
        /// from OnWorldSelected, after this has been set to a real index.
        /// </summary>
        int _currentWorld = -1;
        ComicView _comicView;
        ModalView _modalView;
        LocalizationService _locaService;

        AssetService _assetService;

        // tracker for which comic to play (some are multiple parts)
        int _currentComicPart;
        /// <summary>
        /// Set by OnComicSelected and read by OnComicFinished to find the part count and the
        /// resource path of the next part.
        /// </summary>
        Comic _currentComic;

        void Start()
        {
            // Comic setup
            _comicView = FindObjectOfType<ComicView>();
            // Subscribed before the view is deactivated, so that each finished part comes back to
            // OnComicFinished.
            _comicView.onComicFinished += OnComicFinished;
            _comicView.gameObject.SetActive(false);
            // Each onNextStep notification is answered at once with StartNextStep, and the step
            // data is ignored.
            _comicView.onNextStep += (step, stepIndex) =>
            {
                _comicView.StartNextStep();
            };

            // Modal setup
            _modalView = FindObjectOfType<ModalView>();
            _modalView.gameObject.SetActive(false);

            // Localization setup
            _locaService = FindObjectOfType<LocalizationService>();

            // Audio setup
            FindObjectOfType<AudioService>().SetUserPreferences(true, true);


            // Loading the world configuration file
            var path = WORLDCONFIG_PATH;
            Debug.Log("Load world config from: " + path);


            // Resources.Load takes the path without a file extension. The as cast yields null if
            // the asset is missing or is not a TextAsset, and reading .text on that null throws.
            var textAsset = Resources.Load(path) as TextAsset;
            var json = JSON.Deserialize(textAsset.text);
            _worldConfig = new WorldConfig();

            // The world list is filled here, before CreateWorldButtons reads it.
            _worldConfig.Update(json);

            // Loading CDN-Configuration file
            var cdnPath = CDNCONFIG_PATH;
            var cdnTextAsset = Resources.Load(cdnPath) as TextAsset;
            var jsonCDN = JSON.Deserialize(cdnTextAsset.text);
            var cndConfig = new CDNConfig();
            cndConfig.Update(jsonCDN);

            _assetService = FindObjectOfType<AssetService>();
            // The asset service gets its CDN settings before any comic can be started.
            _assetService.cdnConfig = cndConfig;

            CreateWorldButtons();
            CreateLanguageButtons();
            // This runs after CreateLanguageButtons, so the "en" button already exists as a child
            // and can be highlighted.
            OnLanguageSelected("en");
        }

        public void Quit()
        {
            Application.Quit();
        }

        private void CreateWorldButtons()
        {
            // clean the container of all children
            for (int i = 0; i < worldButtonGrid.transform.childCount; i++)
            {
                Destroy(worldButtonGrid.transform.GetChild(i).gameObject);
            }

            // create a button for each world (if there is any content)
            for (int i = 0; i < _worldConfig.worlds.Count; i++)
            {
                var worldIndex = i;
                var world = _worldConfig.worlds[i];
                // Worlds with neither comics nor modals get no button. The click handler passes
                // the world's config index, captured in worldIndex, not the button's position.
                if (world.comics.Count + world.modals.Count <= 0)
                {
                    continue;
                }

                var buttonObject = Instantiate(buttonPrefab.gameObject);
                buttonObject.SetActive(true);
                buttonObject.transform.SetParent(worldButtonGrid.transform);
                buttonObject.transform.localPosition = Vector3.zero;
                buttonObject.transform.localScale = Vector3.one;

                var buttonComponent = buttonObject.GetComponent<Button>();
                buttonComponent.onClick.AddListener(() =>
                {
                    OnWorldSelected(worldIndex);
                });

                var text = buttonObject.GetComponentInChildren<TextMeshProUGUI>();
                text.text = world.id;
            }
        }

        private void CreateComicButtons()
        {
            // clean the container of all children
            for (int i = 0; i < comicButtonGrid.transform.childCount; i++)
            {
                Destroy(comicButtonGrid.transform.GetChild(i).gameObject);
            }

            // create a button for each comic
            for (int i = 0; i < _worldConfig.worlds[_currentWorld].comics.Count; i++)
            {
                var comicIndex = i;
                var buttonObject = Instantiate(buttonPrefab.gameObject);
                buttonObject.SetActive(true);
                buttonObject.transform.SetParent(comicButtonGrid.transform);
                buttonObject.transform.localPosition = Vector3.zero;
                buttonObject.transform.localScale = Vector3.one;

                var buttonComponent = buttonObject.GetComponent<Button>();
                buttonComponent.onClick.AddListener(() =>
                {
                    OnComicSelected(comicIndex);
                });

                var text = buttonObject.GetComponentInChildren<TextMeshProUGUI>();
                // Labels count from 1 with two digits: index 0 shows "comic 01" and index 11 shows
                // "comic 12".
                text.text = "comic " + (comicIndex + 1).ToString("00");
            }
        }

        private void CreateModalButtons()
        {
            // clean the container of all children
            for (int i = 0; i < modalButtonGrid.transform.childCount; i++)
            {
                Destroy(modalButtonGrid.transform.GetChild(i).gameObject);
            }

            // create a button for each modal
            for (int i = 0; i < _worldConfig.worlds[_currentWorld].modals.Count; i++)
            {
                var modalIndex = i;
                var buttonObject = Instantiate(buttonPrefab.gameObject);
                buttonObject.SetActive(true);
                buttonObject.transform.SetParent(modalButtonGrid.transform);
                buttonObject.transform.localPosition = Vector3.zero;
                buttonObject.transform.localScale = Vector3.one;

                var buttonComponent = buttonObject.GetComponent<Button>();
                buttonComponent.onClick.AddListener(() =>
                {
                    OnModalSelected(modalIndex);
                });

                var text = buttonObject.GetComponentInChildren<TextMeshProUGUI>();
                text.text = "modal " + (modalIndex + 1).ToString("00");
            }
        }

        private void CreateLanguageButtons()
        {
            // clean the container of all children
            for (int i = 0; i < languageButtonGrid.transform.childCount; i++)
            {
                Destroy(languageButtonGrid.transform.GetChild(i).gameObject);
            }

            // create a button for each language
            for (int i = 0; i < LocalizationConstant.SUPPORTED_LANGUAGES.Count; i++)
            {
                // The button label is the language string itself, and OnLanguageSelected later
                // compares against it to highlight the active language.
                var language = LocalizationConstant.SUPPORTED_LANGUAGES[i];
                var buttonObject = Instantiate(buttonPrefab.gameObject);
                buttonObject.SetActive(true);
                buttonObject.transform.SetParent(languageButtonGrid.transform);
                buttonObject.transform.localPosition = Vector3.zero;
                buttonObject.transform.localScale = Vector3.one;

                var buttonComponent = buttonObject.GetComponent<Button>();
                buttonComponent.onClick.AddListener(() =>
                {
                    OnLanguageSelected(language);
                });

                var text = buttonObject.GetComponentInChildren<TextMeshProUGUI>();
                text.text = language;
            }
        }

        private void OnWorldSelected(int index)
        {
            _currentWorld = index;

            // Recolours every world button: the child at position index turns green and all the
            // others turn white.
            for (int i = 0; i < worldButtonGrid.transform.childCount; i++)
            {
                Button button = worldButtonGrid.transform.GetChild(i).gameObject.GetComponent<Button>();

                var colors = button.colors;
                if (i == index)
                {
                    colors.normalColor = Color.green;
                }
                else
                {
                    colors.normalColor = Color.white;
                }
                button.colors = colors;
            }

            CreateComicButtons();
            CreateModalButtons();
        }

        private void OnComicSelected(int index)
        {
            // Hides the menu, shows the comic view, and starts the comic at part 0 with the first
            // resource path.
            gameObject.SetActive(false);
            _comicView.gameObject.SetActive(true);
            _currentComicPart = 0;
            _currentComic = _worldConfig.worlds[_currentWorld].comics[index];
            _comicView.StartComic(_currentComic.GetResourcePaths()[0], false);
        }

        private void OnComicFinished(bool skipped)
        {
            // Destroys the animators spawned for the finished part and resets the modal view
            // before the next part starts or the menu returns.
            CleanUp();

            // Example: a comic with parts = 3 plays paths 0, 1 and 2. After part 2 ends, the test
            // 2 + 1 < 3 fails and the menu is shown again.
            if (_currentComicPart + 1 < _currentComic.parts)
            {
                _currentComicPart++;
                _comicView.StartComic(_currentComic.GetResourcePaths()[_currentComicPart], false);
            }
            else
            {
                // all comic parts have been played, go back
                gameObject.SetActive(true);
                _comicView.gameObject.SetActive(false);
            }
        }

        private void OnModalSelected(int index)
        {
            _modalView.gameObject.SetActive(true);
            gameObject.SetActive(false);
            // The canvas is re-enabled here because CleanUp disables it after every comic part and
            // every modal.
            _modalView.GetComponent<Canvas>().enabled = true;

            var delta = new List<ModalView.ModalDialogViewData>();
            var steps = _worldConfig.worlds[_currentWorld].modals[index].steps;
            for (var i = 0; i < steps.Count; i++)
            {
                var step = steps[i];
                // Each step's text key joins the world id, "_modal", the modal id and a 1-based
                // step number: world "w1", modal id 2 and i = 0 give "w1_modal2_step1". The
                // character name key is "character_" followed by the step's character.
                delta.Add(new ModalView.ModalDialogViewData()
                {
                    text = _locaService.GetText(_worldConfig.worlds[_currentWorld].id + "_modal" + _worldConfig.worlds[_currentWorld].modals[index].id + "_step" + (i + 1)),
                    character = step.character,
                    characterName = _locaService.GetText("character_" + step.character),
                    expression = step.expression,
                });
            }

            _modalView.InitializeDialog(delta);
            // OnModalFinished removes this handler again, so handlers do not pile up across modal
            // runs.
            _modalView.dialogFinishedAction += OnModalFinished;
        }

        private void OnModalFinished()
        {
            CleanUp();

            gameObject.SetActive(true);
            _modalView.gameObject.SetActive(false);
            _modalView.dialogFinishedAction -= OnModalFinished;
        }

        private void OnLanguageSelected(string language)
        {
            _locaService.SetLanguage(language, true);

            for (int i = 0; i < languageButtonGrid.transform.childCount; i++)
            {
                Button button = languageButtonGrid.transform.GetChild(i).gameObject.GetComponent<Button>();
                var bText = button.GetComponentInChildren<TextMeshProUGUI>();
                var colors = button.colors;


                // Buttons are matched by label text, so only the button whose label equals the
                // language string turns green; any other string leaves every button white.
                if (bText.text == language)
                {
                    colors.normalColor = Color.green;
                }
                else
                {
                    colors.normalColor = Color.white;
                }
                button.colors = colors;
            }
        }

        private void CleanUp()
        {
            // Destroys every ComicSpineAnimationController in the scene, including any that this
            // viewer did not start.
            var animators = FindObjectsOfType<ComicSpineAnimationController>();
            foreach (var animator in animators)
            {
                Destroy(animator.gameObject);
            }

            _modalView.Reset();
            _modalView.GetComponent<Canvas>().enabled = false;
        }
    }
}
