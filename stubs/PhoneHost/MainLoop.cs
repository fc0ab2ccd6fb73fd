// Part of the phone stand-in: the phone's main thread. One loop runs every posted action, the
// pages' await continuations among them, and counts the app's async void methods still running,
// so a caller can wait until the app is idle.
using System.Collections.Concurrent;

namespace PhoneHost
{
    public class MainLoop : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        int running;
        int busy;

        public Thread MainThread { get; }

        /// <summary>Runs after every action, on the loop.</summary>
        public Action AfterEach { get; set; }

        public Action<Exception> OnError { get; set; }

        public MainLoop()
        {
            MainThread = new Thread(Run) { IsBackground = true, Name = "main" };
            MainThread.Start();
        }

        void Run()
        {
            SetSynchronizationContext(this);
            foreach (var action in queue.GetConsumingEnumerable())
            {
                Interlocked.Exchange(ref busy, 1);
                try
                {
                    action();
                    AfterEach?.Invoke();
                }
                catch (Exception e)
                {
                    OnError?.Invoke(e);
                }
                Interlocked.Exchange(ref busy, 0);
            }
        }

        /// <summary>Queues an action; a stopped phone drops it.</summary>
        public override void Post(SendOrPostCallback d, object state)
        {
            try
            {
                queue.Add(() => d(state));
            }
            catch (InvalidOperationException)
            {
            }
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            Invoke(() => d(state));
        }

        public override void OperationStarted() => Interlocked.Increment(ref running);

        public override void OperationCompleted() => Interlocked.Decrement(ref running);

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Runs a function on the loop and hands back its result.</summary>
        public T Invoke<T>(Func<T> function)
        {
            if (Thread.CurrentThread == MainThread)
            {
                return function();
            }
            ObjectDisposedException.ThrowIf(Stopped, this);
            var result = new TaskCompletionSource<T>();
            Post(_ =>
            {
                try
                {
                    result.SetResult(function());
                }
                catch (Exception e)
                {
                    result.SetException(e);
                }
            }, null);
            return result.Task.GetAwaiter().GetResult();
        }

        public void Invoke(Action action) => Invoke(() => { action(); return 0; });

        bool Idle => queue.Count == 0 && Volatile.Read(ref busy) == 0 && Volatile.Read(ref running) == 0;

        /// <summary>Waits until no action is queued or running and no async void method is unfinished.</summary>
        public void WaitIdle(TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;
            int quiet = 0;
            while (quiet < 3 && DateTime.UtcNow < end)
            {
                Thread.Sleep(10);
                quiet = Idle ? quiet + 1 : 0;
            }
        }

        public bool Stopped => queue.IsAddingCompleted;

        public void Stop() => queue.CompleteAdding();
    }
}
