/*
 * Lets any thread hand Async<Unit> computations to Unity's main thread. Enqueue adds items under a
 * lock, and each Update drains the queue and passes every item to Async.RunSynchronously. Shared
 * is assigned only in Start, so it is null until this component has started.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Lambda.Control.Concurrent;
using Alsanor.Lambda.Data;

namespace Alsanor.ThreadSafe.Concurrent
{
    public class MainThreadComputationQueue : MonoBehaviour
    {
        public static MainThreadComputationQueue Shared;

        private readonly Queue<Async<Unit>> inbox = new Queue<Async<Unit>>();

        public Unit Enqueue(Async<Unit> a)
        {
            lock (inbox)
            {
                inbox.Enqueue(a);
            }
            return Unit.Default;
        }

        public void Start()
        {
            Shared = this;
        }

        public void Update()
        {
            var computations = new Async<Unit>[0];
            lock (inbox)
            {
                // The queue is copied and cleared under the lock but run outside it, so items
                // enqueued while these run wait for the next frame.
                computations = inbox.ToArray();
                inbox.Clear();
            }
            foreach (var item in computations)
            {
                Async.RunSynchronously(item);
            }
        }
    }
}
