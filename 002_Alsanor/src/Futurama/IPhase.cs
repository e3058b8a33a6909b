/*
 * Contract for a phase with lifecycle calls and system registration; Add returns IPhase, so calls
 * can chain.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public interface IPhase
    {
        bool isRunning { get; }

        void Enter();
        void Start();

        IPhase Add(IFuturamaSystem system);

        void Update();

        void Stop();
        void Finish();
    }
}
