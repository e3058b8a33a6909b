/*
 * Controls a notification bubble for the meta map: it is on while the current world is mastered
 * and that world's marker, e.g. "mmnb3" for world 3, is not set. Opening the map sets the marker,
 * saves the user and refreshes, which turns the bubble off for that world.
 */
namespace Alsanor.Futurama
{
    public class MetaMapNotificationBubbleMediator : Alsanor.Strange.Mediators.Mediator<IMetaMapNotificationBubbleView>
    {
        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }

        [Inject]
        public SaveUserSignal saveUser { get; set; }

        public override void OnRegister()
        {
            view.onMetaMapOpen += OnMetaMapOpen;
            base.OnRegister();
            RefreshView();
        }

        public override void OnRemove()
        {
            view.onMetaMapOpen -= OnMetaMapOpen;
            base.OnRemove();
        }

        void OnMetaMapOpen()
        {
            if (user.HasMasteredWorld(levelDataProvider.currentWorldIndex))
            {
                user.progressMarkers.AddToNormal(GetCurrentId());
                saveUser.Dispatch(true);
                RefreshView();
            }
        }

        void RefreshView()
        {
            view.SetNotification(user.HasMasteredWorld(levelDataProvider.currentWorldIndex) && !user.progressMarkers.IsSetInNormal(GetCurrentId()));
        }

        string GetCurrentId()
        {
            return "mmnb" + levelDataProvider.currentWorldIndex;
        }
    }
}
