/*
 * Lifecycle hooks: awake, start, an update given the time delta, and pause.
 */
namespace Alsanor.Tracking
{
	public interface ILifeCycleReceiver
	{
		void Awake();
		
		void Start();
		
		void Update(float deltaTime);
		
		void OnApplicationPause(bool paused);
	}

}
