/*
 * App life-cycle state: background and awake signals, the current state and mode, the last
 * background duration, and a crash flag.
 */
namespace Alsanor.Futurama
{
	public interface ILifeCycleService
	{
		AwakeFromBackgroundSignal awakeFromBackgroundSignal { get; set; }
		GoToBackgroundSignal goToBackgroundSignal { get; set; }
		LifeCycleService.State state { get; }
		LifeCycleService.Mode mode { get; set; }
		int lastBackgroundDurationSeconds { get; }

		bool hasCrashedDuringLastSession { get; set; }
	}
}
