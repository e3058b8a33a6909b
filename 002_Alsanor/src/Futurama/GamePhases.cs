/*
 * Runs the game's phases as a simple state machine. Enter stops the current phase, logs the
 * change, switches the type and enters the new phase. Update forwards to whichever phase is
 * current.
 */
using strange.extensions.injector.api;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class GamePhases : IGamePhases
    {
        [Inject]
        public IInjectionBinder injectionBinder { get; set; }

        public PhaseType currentType { get; private set; }

        public IPhase currentPhase
        {
            get
            {
                // The dictionary indexer throws if the type was never added. Before the first
                // Enter, currentType is the enum's default, so that phase must already be added.
                return _phases[currentType];
            }
        }

        private IDictionary<PhaseType, IPhase> _phases = new Dictionary<PhaseType, IPhase>();

        public GamePhases()
        {
        }

        public void Add(PhaseType type, IPhase phase)
        {
            _phases[type] = phase;
        }

        public void Enter(PhaseType type)
        {
            Stop();
            Log.Info("PHASE TRANSITION: " + currentType + " -> " + type);
            currentType = type;
            Start();
        }

        private void Stop()
        {
            // Guards only against a phase registered as null.
            if (currentPhase != null)
            {
                currentPhase.Stop();
            }
        }

        private void Start()
        {
            currentPhase.Enter();
        }

        public void Update()
        {
            currentPhase.Update();
        }
    }
}
