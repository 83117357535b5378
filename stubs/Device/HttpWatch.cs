// Stand-in device (part): the phone's network as its UI loop sees it - a request the app sent and still waits for keeps
// the loop from counting as idle, as a running async handler does (the app often starts loads as a Task it never awaits).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;

namespace Stubs.Device
{
    static class HttpWatch
    {
        static readonly object Gate = new object();
        static readonly ConcurrentDictionary<HttpRequestMessage, UiLoop> InFlight = new ConcurrentDictionary<HttpRequestMessage, UiLoop>();
        static UiLoop _loop;
        static IDisposable _subscription;

        /// <summary>From now on the requests sent in this process count as work of <paramref name="loop"/> until their answer.</summary>
        public static void Watch(UiLoop loop)
        {
            lock (Gate)
            {
                _loop = loop;
                if (_subscription != null)
                    return;
                _subscription = DiagnosticListener.AllListeners.Subscribe(new Observer<DiagnosticListener>(listener =>
                {
                    if (listener.Name == "HttpHandlerDiagnosticListener")
                        listener.Subscribe(new Observer<KeyValuePair<string, object>>(OnEvent), name => name.StartsWith("System.Net.Http.HttpRequestOut", StringComparison.Ordinal));
                }));
            }
        }

        static void OnEvent(KeyValuePair<string, object> e)
        {
            if (!(e.Value?.GetType().GetProperty("Request")?.GetValue(e.Value) is HttpRequestMessage request))
                return;
            if (e.Key.EndsWith(".Start", StringComparison.Ordinal))
            {
                UiLoop loop;
                lock (Gate) loop = _loop;
                if (loop != null && InFlight.TryAdd(request, loop))
                    loop.OperationStarted();
            }
            else if (e.Key.EndsWith(".Stop", StringComparison.Ordinal) && InFlight.TryRemove(request, out var started))
                // Ended on the loop, behind the continuation the answer posts, so the loop is busy until that has run.
                started.Post(started.OperationCompleted);
        }

        sealed class Observer<T> : IObserver<T>
        {
            readonly Action<T> _next;
            public Observer(Action<T> next) { _next = next; }
            public void OnNext(T value) => _next(value);
            public void OnError(Exception error) { }
            public void OnCompleted() { }
        }
    }
}
