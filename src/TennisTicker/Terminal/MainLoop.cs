using System;
using System.Collections.Concurrent;
using System.Threading;
using Cirrious.CrossCore;

namespace VallaNia.TennisTicker.Terminal
{
    /// <summary>
    /// The platform's main thread: runs posted actions one at a time. It is the synchronization
    /// context of what runs on it, so the view models' awaits come back to it, as on a phone.
    /// </summary>
    public class MainLoop : SynchronizationContext, IMvxMainThreadDispatcher
    {
        private readonly BlockingCollection<Action> actions = new BlockingCollection<Action>();
        private bool running = true;

        public override void Post(SendOrPostCallback callback, object state)
        {
            actions.Add(() => callback(state));
        }

        public void RequestMainThreadAction(Action action)
        {
            actions.Add(action);
        }

        public void Run()
        {
            SetSynchronizationContext(this);
            while (running)
                actions.Take()();
        }

        /// <summary>
        /// Called on the loop: Run returns after the current action.
        /// </summary>
        public void Stop()
        {
            running = false;
        }
    }
}
