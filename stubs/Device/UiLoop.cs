// Stand-in device (part): the phone's UI thread - one loop running posted work and timers in order, with its
// SynchronizationContext so that async continuations come back to it as they do on the phone.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Stubs.Device
{
    public sealed class UiLoop
    {
        sealed class LoopTimer
        {
            public DateTime Due;
            public long Seq;
            public TimeSpan Interval;
            public Func<bool> Callback;
            public bool Fired;
            public DateTime Created = DateTime.UtcNow;
        }

        readonly object _gate = new object();
        readonly Queue<Action> _queue = new Queue<Action>();
        readonly List<LoopTimer> _timers = new List<LoopTimer>();
        readonly Thread _thread;
        readonly UiSynchronizationContext _context;
        long _seq;
        bool _running = true;
        bool _busy;
        DateTime _lastWork = DateTime.UtcNow;
        DateTime _lastPosted = DateTime.UtcNow;
        int _asyncOperations;

        /// <summary>How long Invoke waits for the UI thread (a blocked UI thread is a hung app).</summary>
        public TimeSpan InvokeTimeout = TimeSpan.FromSeconds(60);

        /// <summary>Called on the loop after each piece of work (the device looks for a changed screen here).</summary>
        public Action AfterWork;

        /// <summary>An exception thrown by work on the loop (on a phone the app would crash).</summary>
        public Action<Exception> OnError;

        public UiLoop()
        {
            _context = new UiSynchronizationContext(this);
            _thread = new Thread(Run) { IsBackground = true, Name = "stand-in UI thread" };
            _thread.Start();
            HttpWatch.Watch(this);
        }

        public SynchronizationContext Context => _context;

        public bool IsOnLoop => Thread.CurrentThread == _thread;

        /// <summary>Async handlers (async void) started on the loop and not yet finished.</summary>
        public int AsyncOperations => Volatile.Read(ref _asyncOperations);

        public void Post(Action action)
        {
            lock (_gate)
            {
                _queue.Enqueue(action);
                _lastPosted = DateTime.UtcNow;
                Monitor.PulseAll(_gate);
            }
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            lock (_gate)
            {
                _timers.Add(new LoopTimer { Due = DateTime.UtcNow + interval, Seq = _seq++, Interval = interval, Callback = callback });
                Monitor.PulseAll(_gate);
            }
        }

        /// <summary>Runs the action on the loop and waits for it; an exception it throws is rethrown to the caller.</summary>
        public void Invoke(Action action)
        {
            Invoke<object>(() => { action(); return null; });
        }

        public T Invoke<T>(Func<T> func)
        {
            if (IsOnLoop)
                return func();
            T result = default(T);
            Exception error = null;
            var done = new ManualResetEventSlim();
            Post(() =>
            {
                try { result = func(); }
                catch (Exception e) { error = e; }
                finally { done.Set(); }
            });
            if (!done.Wait(InvokeTimeout))
                throw new DeviceException("the UI thread did not answer within " + InvokeTimeout.TotalSeconds + " s (the app hangs)");
            if (error != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
            return result;
        }

        /// <summary>
        /// Waits until the loop has had no work for <paramref name="settle"/> (a repeating timer's later ticks do not count),
        /// no timer started since <paramref name="since"/> waits for its first tick within 2.5 s, and no async handler
        /// (async void) is still running - unless a dialog waits for an answer or nothing was posted for a long while.
        /// Bounded by <paramref name="max"/>.
        /// </summary>
        public bool WaitIdle(TimeSpan settle, TimeSpan max, Func<bool> dialogPending, DateTime since)
        {
            var start = DateTime.UtcNow;
            var longQuiet = TimeSpan.FromSeconds(3);
            var firstTick = TimeSpan.FromSeconds(2.5);
            while (DateTime.UtcNow - start < max)
            {
                bool quiet;
                DateTime lastPosted;
                lock (_gate)
                {
                    var now = DateTime.UtcNow;
                    quiet = _queue.Count == 0 && !_busy && now - _lastWork >= settle && !_timers.Any(t => !t.Fired && t.Created >= since && t.Due - now < firstTick);
                    lastPosted = _lastPosted;
                }
                if (quiet && (Volatile.Read(ref _asyncOperations) <= 0 || DateTime.UtcNow - lastPosted >= longQuiet
                              || (dialogPending != null && Invoke(dialogPending))))
                    return true;
                Thread.Sleep(20);
            }
            return false;
        }

        public void Stop()
        {
            lock (_gate)
            {
                _running = false;
                Monitor.PulseAll(_gate);
            }
            if (!IsOnLoop)
                _thread.Join(5000);
        }

        internal void OperationStarted() => Interlocked.Increment(ref _asyncOperations);

        internal void OperationCompleted() => Interlocked.Decrement(ref _asyncOperations);

        void Run()
        {
            SynchronizationContext.SetSynchronizationContext(_context);
            while (true)
            {
                Action work = null;
                bool counts = true;
                lock (_gate)
                {
                    if (!_running)
                        return;
                    if (_queue.Count > 0)
                        work = _queue.Dequeue();
                    else
                    {
                        LoopTimer next = null;
                        foreach (var t in _timers)
                            if (next == null || t.Due < next.Due || (t.Due == next.Due && t.Seq < next.Seq))
                                next = t;
                        var now = DateTime.UtcNow;
                        if (next != null && next.Due <= now)
                        {
                            _timers.Remove(next);
                            counts = !next.Fired;
                            next.Fired = true;
                            work = () =>
                            {
                                if (next.Callback())
                                    lock (_gate)
                                    {
                                        next.Due = DateTime.UtcNow + next.Interval;
                                        next.Seq = _seq++;
                                        _timers.Add(next);
                                    }
                            };
                        }
                        else
                        {
                            var wait = next == null ? TimeSpan.FromMilliseconds(500) : next.Due - now;
                            if (wait > TimeSpan.FromMilliseconds(500))
                                wait = TimeSpan.FromMilliseconds(500);
                            Monitor.Wait(_gate, wait);
                            continue;
                        }
                    }
                    _busy = true;
                }
                try
                {
                    work();
                    AfterWork?.Invoke();
                }
                catch (Exception e)
                {
                    if (OnError != null) OnError(e);
                    else Console.Error.WriteLine(e);
                }
                finally
                {
                    lock (_gate)
                    {
                        _busy = false;
                        if (counts)
                            _lastWork = DateTime.UtcNow;
                    }
                }
            }
        }

        sealed class UiSynchronizationContext : SynchronizationContext
        {
            readonly UiLoop _loop;

            public UiSynchronizationContext(UiLoop loop) { _loop = loop; }

            public override void Post(SendOrPostCallback d, object state) => _loop.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => _loop.Invoke(() => d(state));

            public override void OperationStarted() => _loop.OperationStarted();

            public override void OperationCompleted() => _loop.OperationCompleted();

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
