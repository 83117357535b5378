/*
 * Repeats a callback on the thread pool, first after dueTime milliseconds and then every period
 * milliseconds, until it is cancelled or disposed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace LorveBex.Utils
{
    public sealed class Timer : CancellationTokenSource
    {
        public bool IsDisposed { get; private set; }

        public Timer(Action<object> callback, object state, int dueTime, int period)
        {
            // The continuation runs only if the first delay completes, so cancelling before
            // dueTime means the callback never runs.
            Task.Delay(dueTime, Token).ContinueWith(async (t, s) =>
            {
                var tuple = (Tuple<Action<object>, object>)s;

                while (!this.IsCancellationRequested)
                {

                    // Not awaited, so a slow callback can overlap the next; the period wait
                    // ignores the token, so stopping is noticed only after that wait ends.
                    Task.Run(() => tuple.Item1(tuple.Item2));
                    await Task.Delay(period);

                }

            },
               Tuple.Create(callback, state),
            CancellationToken.None,
            TaskContinuationOptions.OnlyOnRanToCompletion | TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);

        }



        protected override void Dispose(bool disposing)
        {
            IsDisposed = true;
            if (disposing)
            {
                this.Cancel();
            }
            base.Dispose(disposing);
        }
    }
}
