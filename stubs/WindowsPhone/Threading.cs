// Stand-in for Windows Phone 7: the one UI thread (System.Windows.Threading). Queued work runs on the thread that calls RunUntilIdle.
using System.Collections.Generic;
using System.Threading;

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        internal static readonly Dispatcher Current = new Dispatcher();
        static readonly Queue<Action> queue = new Queue<Action>();
        static int pending;

        public void BeginInvoke(Action a) { Post(a); }

        internal static void Post(Action a)
        {
            lock (queue) { queue.Enqueue(a); Monitor.PulseAll(queue); }
        }

        /// <summary>an operation has started whose end comes back to the UI thread</summary>
        internal static void OperationStarted()
        {
            lock (queue) pending++;
        }

        internal static void OperationCompleted(Action a)
        {
            lock (queue)
            {
                if (a != null) queue.Enqueue(a);
                pending--;
                Monitor.PulseAll(queue);
            }
        }

        internal static void Install()
        {
            if (!(SynchronizationContext.Current is UIContext))
                SynchronizationContext.SetSynchronizationContext(new UIContext());
        }

        /// <summary>runs queued work until nothing is queued, no operation is pending and nothing new came for a second</summary>
        internal static void RunUntilIdle()
        {
            Install();
            while (true)
            {
                Action a;
                lock (queue)
                {
                    while (queue.Count == 0)
                    {
                        if (!Monitor.Wait(queue, pending > 0 ? 60000 : 1000) && queue.Count == 0)
                            return;
                    }
                    a = queue.Dequeue();
                }
                try { a(); }
                catch (Exception e)
                {
                    if (Application.Current == null) throw;
                    // Running goes on whether or not a handler sets Handled, unlike the phone,
                    // where an exception left unhandled ends the app.
                    Application.Current.OnUnhandledException(e);
                }
            }
        }

        class UIContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) { Dispatcher.Post(() => d(state)); }
            public override void OperationStarted() { Dispatcher.OperationStarted(); }
            public override void OperationCompleted() { Dispatcher.OperationCompleted(null); }
            public override SynchronizationContext CreateCopy() { return this; }
        }
    }

    public class DispatcherTimer
    {
        internal static readonly List<DispatcherTimer> running = new List<DispatcherTimer>();
        Timer timer;
        public event EventHandler Tick;
        public TimeSpan Interval { get; set; }

        public void Start()
        {
            Stop();
            timer = new Timer(_ => Dispatcher.Post(() => Tick?.Invoke(this, EventArgs.Empty)), null, Interval, Interval);
            lock (running) running.Add(this);
        }

        public void Stop()
        {
            if (timer != null) timer.Dispose();
            timer = null;
            lock (running) running.Remove(this);
        }
    }
}
