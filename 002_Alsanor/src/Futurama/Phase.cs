/*
 * Runs an ordered list of systems on each update once started, and signals completion when every
 * system has nothing left to process.
 */
using System.Collections.Generic;
using Entitas;

namespace Alsanor.Futurama {
    public class Phase : IPhase {

		protected bool _shouldFinish;
		protected LinkedList<IFuturamaSystem> _systems = new LinkedList<IFuturamaSystem>();

		public bool isRunning{ get; private set; }

		public IPhase Add(IFuturamaSystem system) {
			_systems.AddLast (system);
			return this;
		}

		public IPhase Remove(IFuturamaSystem system) {
			_systems.Remove (system);
			return this;
		}

		public virtual void Enter(){
		    Start();
        }

        public virtual void Start() {
			isRunning = true;
		}

		public virtual void Update() {
			if (isRunning)
				Run ();
		}

		/// <summary>
		/// Systems run in the order they were added; Finish fires only after a run where at least
		/// one system exists and all of them report empty.
		/// </summary>
		protected virtual void Run() {
			foreach (var system in _systems)
				system.Execute ();

		    if (_systems.Count > 0 && IsEmpty())
                Finish();
        }

        public virtual void Stop() {
			isRunning = false;
		}

		/// <summary>
		/// Finish leaves isRunning true, so a started phase whose systems all stay empty calls
		/// Finish again on every update until Stop.
		/// </summary>
		public virtual void Finish() {}

		protected bool IsEmpty() {
			bool allIsEmpty = true;
			foreach (var system in _systems) {
				if (!system.isEmpty) {
					allIsEmpty = false;
					break;
				}
			}
			return allIsEmpty;
		}
	}
}

namespace Alsanor.Futurama
{
    using strange.extensions.signal.impl;

    /// <summary>
    /// Phase whose Finish dispatches onFinish when it is set.
    /// </summary>
    public class FuturamaPhase : Phase {
        public Signal onFinish { get; set; }

        public override void Finish() {
            if (onFinish != null) {
                onFinish.Dispatch();
            }
        }
    }
}
