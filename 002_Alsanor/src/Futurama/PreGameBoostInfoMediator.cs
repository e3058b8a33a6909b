/*
 * Builds the boost info screen. For each boost in a fixed list it looks up the config and the
 * user's unlock marker, picks localized locked or unlocked texts, and hands the resulting array to
 * the view before calling Refresh. Close and back both dispatch the screen's Close event through
 * IfAcceptingInput.
 */
namespace Alsanor.Futurama
{
    public class PreGameBoostInfoMediator : ManagedMediator<IPreGameBoostInfoView>
    {
        /// <summary>
        /// This order sets which item row shows which boost, since the view gives viewData[i] to
        /// items[i].
        /// </summary>
        private static BoostType[] _boostShown =
        {
            BoostType.SuperDroneBulletBombRainbow,
            BoostType.PrechargeCompanion,
            BoostType.ColorSort
        };

        [Inject]
        public IBoostsConfig boostsConfig { get; set; }

        [Inject]
        public IUser user { get; set; }

        protected override void WireUp()
        {
            view.onClose += OnClose;
        }

        protected override void TearDown()
        {
            view.onClose -= OnClose;
        }

        public override void RefreshView()
        {
            view.titleText = localizationService.GetText("ui_pre_game_boost_info_title");

            var viewData = new ViewData[_boostShown.Length];
            for (var i = 0; i < _boostShown.Length; i++)
            {
                var boostId = _boostShown[i];
                // A missing config logs a warning and leaves an empty ViewData in the slot. This
                // keeps the array as long as the list, so later boosts stay at their index.
                if (boostsConfig.boosts.ContainsKey(boostId))
                {
                    var config = boostsConfig.boosts[boostId];
                    var data = new ViewData
                    {
                        type = boostId,
                        locked = !user.progressMarkers.IsSetInNormal(ProgressMarkerHelper.GetMarkerForBoostUnlocked(boostId))
                    };
                    // Locked rows show a generic text filled with the config's introductionLevel.
                    // Unlocked rows use a key built from the enum name, for example ColorSort
                    // gives boosts_info_title_ColorSort.
                    data.title = data.locked
                        ? localizationService.GetText("ui_pre_game_boost_info_locked_title", config.introductionLevel)
                        : localizationService.GetText("boosts_info_title_" + boostId);
                    data.description = data.locked
                        ? localizationService.GetText("ui_pre_game_boost_info_locked_description",
                            config.introductionLevel)
                        : localizationService.GetText("boosts_description_" + boostId);

                    viewData[i] = data;
                }
                else
                {
                    Log.Warning("Could not find boost in boost config " + boostId);
                    viewData[i] = new ViewData();
                }
            }

            view.viewData = viewData;
            view.Refresh();
        }

        private void OnClose()
        {
            IfAcceptingInput(() => { managedViewEvent.Dispatch(_screenId + "!Close"); });
        }

        protected override void OnBackButtonPressed()
        {
            IfAcceptingInput(OnClose);
        }

        public class ViewData
        {
            public BoostType type { get; set; }
            public string title { get; set; }
            public string description { get; set; }
            public bool locked { get; set; }
        }
    }
}
