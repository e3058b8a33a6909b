/*
 * Keeps a notification badge in step with the Helpshift service: on register it listens for the
 * count-updated signal and then pushes the service's current count at once, so the badge is
 * correct before any signal arrives.
 */
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public class HelpshiftNotificationCounterMediator : Mediator<IHelpshiftNotificationCounterView>
    {
        [Inject]
        public IHelpshiftService helpshiftService { get; set; }

        [Inject]
        public HelpshiftNotificationCountUpdatedSignal helpshiftNotificationCountUpdated { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            helpshiftNotificationCountUpdated.AddListener(UpdateRequestCount);

            UpdateRequestCount(helpshiftService.notificationCount);
        }

        public override void OnRemove()
        {
            // Detached before the base teardown so the signal stops calling into a removed view.
            helpshiftNotificationCountUpdated.RemoveListener(UpdateRequestCount);

            base.OnRemove();
        }

        private void UpdateRequestCount(int count)
        {
            view.SetNotificationCount(count);
        }
    }
}
