/*
 * Holds deferred actions in first-in, first-out order; callers Add them and later run one per
 * ExecuteNext, which does nothing when the queue is empty.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class CommandQueue : ICommandQueue
    {
        private Queue<Action> _queue = new Queue<Action>();

        public void Add(Action commandCall) {
            _queue.Enqueue (commandCall);
        }

        public bool HasNext() {
            return !(_queue.Count == 0);
        }

        public void ExecuteNext() {
            if(HasNext()) {
                Action commandCall = _queue.Dequeue();
                commandCall.Invoke();
            }
        }
    }
}
