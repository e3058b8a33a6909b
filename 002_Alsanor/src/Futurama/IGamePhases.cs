/*
 * Phase registry keyed by PhaseType, with Enter, Update and current-phase accessors.
 */
namespace Alsanor.Futurama
{
	public interface IGamePhases
	{
		PhaseType currentType{ get; }
		IPhase currentPhase{ get;  }
		void Add(PhaseType type, IPhase phase);
		void Enter(PhaseType type);
		void Update();
	}
}
