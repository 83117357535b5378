// Stands in for the missing DevExpress grid classes 003 calls: the action dispatcher that runs queued grid actions.
using System;
using System.Collections.Generic;

namespace DevExpress.Mobile.DataGrid.Internal {
    /// <summary>
    /// Runs queued actions one after another, in the order they were queued. An action queued while another one runs
    /// (from the same or another thread) waits until the running one has finished, so a queued update never re-enters
    /// the code that queued it.
    /// </summary>
    public class ActionDispatcher {
        static readonly ActionDispatcher backgroundDispatcher = new ActionDispatcher();
        readonly Queue<Action> queue = new Queue<Action>();
        bool running;

        /// <summary>The shared dispatcher that results computed in the background are handed to.</summary>
        public static ActionDispatcher BackgroudDispatcher { get { return backgroundDispatcher; } }

        public void Equeue(Action action) {
            if(action == null)
                throw new ArgumentNullException(nameof(action));
            lock(queue) {
                queue.Enqueue(action);
                if(running)
                    return;
                running = true;
            }
            while(true) {
                Action next;
                lock(queue) {
                    if(queue.Count == 0) {
                        running = false;
                        return;
                    }
                    next = queue.Dequeue();
                }
                try {
                    next();
                } catch {
                    // The actions still queued run with the next Equeue.
                    lock(queue)
                        running = false;
                    throw;
                }
            }
        }
    }
}
