/*
 * Runs a menu screen that opens one of several views at a time: comics, scripted modal dialogs,
 * the world map, or a browser of the companion's animations. Start finds the views and subscribes
 * to comic events. It then loads the world config from a JSON text resource, builds menu buttons
 * from the comic children and the chosen world's modals, and schedules world-map setup one second
 * later. Each menu action hides the menu and turns one view on. ShowMenu turns the menu back on
 * and switches the views off again. A comic whose name contains "_1" hands over to its "_2" part
 * when it finishes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
 
namespace Alsanor.Solvovio
{
    public class WorldViewer : MonoBehaviour
    {
        /// <summary>
        /// Resources path of a TextAsset whose text is parsed as JSON and fed into
        /// WorldConfig.Update.
        /// </summary>
        private const string WORLDCONFIG_PATH = "Configuration/worlds";
     
        /// <summary>
        /// Chooses which entry of _worldConfig.worlds supplies the modal buttons. It is also shown
        /// in the headline as two digits, e.g. 3 becomes "World 03".
        /// </summary>
        public int _worldIndex = 0;
        public Text _headlineTextfield;
        public GameObject _comicsContainer;
        public GameObject _UI_menu;
        public GameObject _UI_menu_comic_buttons;
        public GameObject _UI_menu_modal_container;
        public GameObject _companionView;
        public GameObject _UI_back_btn;
        public GameObject _buttonPrefab;
        public GameObject companion;
 
        private LocalizationService _locaService;
        private IWorldConfig _worldConfig;
        private ComicView _comicView;
        private ModalView _modalView;
        private GameObject _worldmapRoot;
        private SkeletonAnimation _companion;
        private TMPro.TextMeshProUGUI _companionStateText;
        private GameObject _levelBackground;
        /// <summary>
        /// Set only at the end of SetupWorldmap. OnWorldmapButton ignores clicks until then, which
        /// covers the one-second delay scheduled in Start.
        /// </summary>
        private bool _worldmapSetupComplete;
        /// <summary>
        /// The comic shown most recently. ShowMenu deactivates it, and OnComicFinished reads its
        /// name to decide whether to chain to a second part.
        /// </summary>
        private GameObject _currentComic;
        /// <summary>
        /// Position in the companion skeleton's animation list. CompanionNext and CompanionPrev
        /// wrap it around at both ends.
        /// </summary>
        private int _companionAnimationIndex;
 
        void Start ()
        {
            _comicView  = FindObjectOfType<ComicView>();
            _modalView = FindObjectOfType<ModalView>();
            _worldmapRoot = FindObjectOfType<WorldMapTouchController>().gameObject;
            _levelBackground = GameObject.Find("level_background");
            
            // Both views start hidden, and the comic handlers are subscribed once here for the
            // whole lifetime of this component.
            _comicView.gameObject.SetActive(false);
            _comicView.onComicFinished += OnComicFinished;
            _comicView.onNextStep += OnComicNextStep;
            
            _modalView.gameObject.SetActive(false);
            
            var config =  Resources.Load(WORLDCONFIG_PATH) as TextAsset;
            var dataSet = Alsanor.Foundation.Json.JSON.Deserialize(config.text);
            
            _locaService = FindObjectOfType<LocalizationService>();
            _worldConfig = new WorldConfig();
            _worldConfig.Update(dataSet);
            
            // Formats the index as two digits, e.g. index 0 gives "World 00".
            _headlineTextfield.text = string.Format("World {0}", _worldIndex.ToString("00"));
            
            // Invoke calls the method by name after one second, so the world map is not labelled
            // until after the lines below have run.
            Invoke("SetupWorldmap",1);
            SetupComicButtons();
            SetupModalButtons();
            SetupCompanion();
            // Passing false leaves the world map root active here, while every later ShowMenu call
            // deactivates it.
            ShowMenu(false);
        }
        
        private void SetupWorldmap()
        {
            // FindChild searches only direct children, so "Nodes" must sit right under the world
            // map root.
            var nodesRoot = _worldmapRoot.transform.FindChild("Nodes").gameObject;
            var container = FindObjectOfType<LevelNodesContainer>();
            container.cullNodesAhead = -1;
            
            Debug.Log("Found Nodes: " + nodesRoot.transform.childCount);
            for (int i = 0; i < nodesRoot.transform.childCount; i++)
            {
                var nodeObject = nodesRoot.transform.GetChild(i).gameObject;
                var node = nodeObject.GetComponent<WorldMapNode>();
                // Labels nodes 1-based in child order, so child 0 shows "1".
                node.textMesh.text = (i+1).ToString();
                node.releaseDateIcon.SetActive(false);                
            }
            _worldmapSetupComplete = true;
        }
        
         private void SetupCompanion()
        {
            if(companion != null)
            {
                _companion = companion.GetComponent<SkeletonAnimation>();
            }
            else 
            {
                _companion = FindObjectOfType<SkeletonAnimation>();
            }
             
            _companion.gameObject.SetActive(false);
            _companionStateText = _companionView.GetComponentInChildren<TMPro.TextMeshProUGUI>();
             
            Debug.Log("Found Comanion: " + _companion.gameObject.name);
        }
    
        private void SetupModalButtons()
        {
            // Clears old buttons first. Destroy is deferred to the end of the frame, so childCount
            // does not shrink while this loop runs.
            for(int i = 0; i < _UI_menu_modal_container.transform.childCount; i++)
                Destroy(_UI_menu_modal_container.transform.GetChild(i).gameObject);
             
            for(int i = 0; i < _worldConfig.worlds[_worldIndex].modals.Count; i++)
            {
                // A per-iteration copy captured by the lambda. Capturing i itself would hand every
                // button the final loop value.
                var index = i;
                var button = Instantiate(_buttonPrefab.gameObject);
                button.SetActive(true);
                button.transform.SetParent(_UI_menu_modal_container.transform);
                button.transform.localPosition = Vector3.zero;
                button.transform.localScale = Vector3.one;
                
                
                var uiButton = button.GetComponent<Button>();
                uiButton.onClick.AddListener(() =>{OnModalSelected(index);});
                
                var txt = button.GetComponentInChildren<TMPro.TextMeshProUGUI>();
                // Label from the loop position, e.g. i = 0 gives "modal 01".
                txt.text = "modal " + (i+1).ToString("00");
            }
        }
         
        void OnModalSelected (int index)
        {
            HideMenu();
            
            _modalView.gameObject.SetActive(true);
            _modalView.gameObject.GetComponent<Canvas>().enabled = true;
            
            // Builds one dialog entry per configured step. Character names are looked up under
            // keys of the form "character_" plus the step's character.
            List<ModalView.ModalDialogViewData >  dialogs  = new List<ModalView.ModalDialogViewData>();
            var steps = _worldConfig.worlds[_worldIndex].modals[index].steps;
            
            for (int i = 0; i < steps.Count; i++)
            {
                var step = steps[i];
                // The text key joins the world id, modal id and 1-based step number, e.g. world id
                // "w1", modal id 3 and i = 0 give "w1_modal3_step1".
                dialogs.Add( new ModalView.ModalDialogViewData {
                    text = _locaService.GetText(_worldConfig.worlds[_worldIndex].id + "_modal" + _worldConfig.worlds[_worldIndex].modals[index].id + "_step" + (i+1)),
                    character = step.character, 
                    characterName = _locaService.GetText("character_" + step.character), 
                    expression = step.expression
                });
            }
            
            _modalView.InitializeDialog(dialogs);
            // The handler is removed again in OnModalFinished once the dialog reports it is
            // finished.
            _modalView.dialogFinishedAction += OnModalFinished;
        }
        
        /// <summary>
        /// Resets and hides the modal view, drops the finish subscription, and returns to the menu
        /// with the world map hidden.
        /// </summary>
        void OnModalFinished()
        {
            _modalView.Reset();
            _modalView.gameObject.SetActive(false);
            _modalView.dialogFinishedAction -= OnModalFinished;
            ShowMenu();
        }
         
        private void SetupComicButtons()
        {
            var comics = _comicsContainer.GetComponentsInChildren<SkeletonAnimation>();
            string name = string.Empty;
            foreach (var comic in comics)
            {
                name = comic.gameObject.name;
                
                // Names containing "_2" get no button. They are reached only through
                // OnComicFinished after their "_1" part. The label is the text before the first
                // underscore, e.g. "intro_1" shows "intro".
                if(!name.Contains("_2"))
                {
                    //Add Buttons
                    var button = Instantiate(_buttonPrefab);
                    button.transform.SetParent(_UI_menu_comic_buttons.transform, false);
                    var txt = button.GetComponentInChildren<TMPro.TextMeshProUGUI>();
                    txt.text = name.Split('_')[0];
                    button.SetActive(true);
                    
                    // A per-iteration local captured by the click lambda, so each button opens its
                    // own comic.
                    var btnName = comic.gameObject.name;
                    var uiButton = button.GetComponent<Button>();
                    uiButton.onClick.AddListener(() =>{OnComicSelected(btnName);});
                }
                
                // Every comic is switched off, with or without a button, so none is visible until
                // selected.
                comic.gameObject.SetActive(false);
            }
        }
        
        void OnComicSelected (string comicName)
        {
            HideMenu();
            // Looks up a direct child of the comics container by name. A comic selected here is
            // stored in _currentComic so the finish handler can find it.
            var go = _comicsContainer.transform.FindChild(comicName).gameObject;
            _currentComic = go.gameObject;
            go.gameObject.SetActive(true);
            _comicView.gameObject.SetActive(true);
            _comicView.CleanupNavigation(true);
            _comicView.OnComicGameObjectLoaded(go.gameObject);
            
            _UI_back_btn.SetActive(true);
            // The level background is hidden while a comic plays, and ShowMenu shows it again.
            _levelBackground.SetActive(false);
        }
        
        void OnComicFinished(bool skipped)
        {
            _comicView.CleanupNavigation(true);
            _currentComic.SetActive(false);

            // For "intro_1" this selects "intro_2", and OnComicSelected runs again. Any other name
            // returns to the menu. The skipped flag does not change which branch runs.
            if(_currentComic.gameObject.name.Contains("_1"))
            {
                OnComicSelected(_currentComic.gameObject.name.Split('_')[0] + "_2");
            }
            else
            {
                ShowMenu();
            }
        }
        
        /// <summary>
        /// Both arguments are ignored. Every step request simply advances the comic.
        /// </summary>
        void OnComicNextStep(float arg1, int arg2)
        {
            _comicView.StartNextStep();
        }
        
        public void OnWorldmapButton ()
        {
            // Clicks before the delayed SetupWorldmap has run do nothing.
            if(!_worldmapSetupComplete)
                return;

            HideMenu();
            _levelBackground.SetActive(false);
            _UI_back_btn.SetActive(true);
            _worldmapRoot.SetActive(true);
            
            var worldSetup = FindObjectOfType<WorldMapSetup>();
            worldSetup.Init(worldSetup.defaultShip);
            
            var worldController = _worldmapRoot.GetComponent<WorldMapTouchController>();
            if(worldController.position <= 0.09)
            { 
                worldController.AnimateShipToTargetLevel(0, null);
            }
        }
        
        public void OnCompanionButton ()
        {
            HideMenu();
            _UI_back_btn.SetActive(true);
            // Reset to 0, then CompanionNext moves forward first. With several animations the
            // first one shown is index 1, and with a single animation it wraps back to 0.
            _companionAnimationIndex = 0;
            _companionView.SetActive(true);
            _companion.gameObject.SetActive(true);
            CompanionNext();
        }
        
        public void CompanionNext()
        {
            var dataList = _companion.skeleton.data.Animations;

            // Wraps past the end, e.g. with 4 animations index 3 goes to 0.
            if(_companionAnimationIndex + 1 < dataList.Count) { 
                _companionAnimationIndex++;
            }
            else 
            {
                _companionAnimationIndex = 0;
            }
            
            _companion.state.SetAnimation(0, dataList.Items[_companionAnimationIndex], true); 
            _companionStateText.text = dataList.Items[_companionAnimationIndex].Name;
        }
        
        public void CompanionPrev()
        {
            var dataList = _companion.skeleton.data.Animations;
            if(_companionAnimationIndex > 0) { 
                _companionAnimationIndex--;
            }
            else 
            {
                // Wraps below the start, e.g. with 4 animations index 0 goes to 3.
                _companionAnimationIndex = dataList.Count - 1;
            }
            
            _companion.state.SetAnimation(0, dataList.Items[_companionAnimationIndex], true); 
            _companionStateText.text = dataList.Items[_companionAnimationIndex].Name;
        }
         
        public void OnBackButton ()
        {
           ShowMenu();
        }
        
        private void HideMenu()
        {
            _UI_menu.SetActive(false);
        }

        /// <summary>
        /// Common return point that hides the back button, the comic, the companion and both views,
        /// and shows the level background.
        /// </summary>
        private void ShowMenu(bool hideWorldmap = true)
        {
            _UI_menu.SetActive(true);
            _UI_back_btn.SetActive(false);
            // The Unity object check is false both before any comic was chosen and for a destroyed
            // object.
            if(_currentComic)
            {
                _currentComic.SetActive(false);
            }
            _companion.gameObject.SetActive(false);
            _companionView.SetActive(false);
            
            _comicView.gameObject.SetActive(false);
            _modalView.gameObject.SetActive(false);
            _levelBackground.SetActive(true);
            // The default true hides the world map. Only Start passes false.
            if(hideWorldmap)
            {
                _worldmapRoot.SetActive(false);
            }
        }
    }
}
