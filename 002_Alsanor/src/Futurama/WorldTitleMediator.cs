/*
 * On world map load, shows a chapter title and subtitle once per world, only while the intro
 * flight animation plays. A progress marker keyed by world index records that it was shown, so
 * later loads skip it.
 */
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama {
	public class WorldTitleMediator : Mediator<IWorldTitleView> {
		[Inject] public WorldMapLoadedSignal worldMapLoaded { get; set; }
		[Inject] public ILocalizationService localizationService { get; set; }
		[Inject] public ILevelDataProvider levelData { get; set; }
		[Inject] public ISettings settings { get; set; }
		[Inject] public IUIState uiState { get; set; }
		[Inject] public ILevelDataProvider levelDataProvider { get; set; }
		[Inject] public IUser user { get; set; }

		public override void OnRegister() {
			base.OnRegister();
			worldMapLoaded.AddListener(InitView);
		}

		public override void OnRemove() {
			worldMapLoaded.RemoveListener(InitView);
			base.OnRemove();
		}

		private void InitView() {
			// Marker key is "wtpm" plus the world index; world 3 gives "wtpm3".
			string key = "wtpm" + levelDataProvider.currentWorldIndex;
			if ((uiState.worldMap.flightAnimation == WorldMapView.FlightAnimation.Intro) && !user.progressMarkers.IsSetInNormal (key)) {
				// Marking before showing keeps the title from repeating on later map loads.
				user.progressMarkers.AddToNormal (key);

				string head = string.Empty;
				// The subtitle is looked up by world id, while the heading and the marker key use
				// the world index.
				string sub = localizationService.GetText("world_subtitle_" + levelData.currentWorldId);
				// Index 0 gets the prolog heading, index 21 the epilog heading, and any other
				// index is passed into the numbered chapter heading.
				if (levelData.currentWorldIndex == 0) {
					head = localizationService.GetText("world_chapter_title_prolog");
				} else if(levelData.currentWorldIndex == 21) {
					head = localizationService.GetText("world_chapter_title_epilog");
				} else {
					head = localizationService.GetText("world_chapter_title", levelData.currentWorldIndex);
				}

				view.SetText(head, sub);
				// The title stays up for the configured duration before animating out.
				view.Animate(settings.view.worldTitleDuration);
			}
		}
	}
}
