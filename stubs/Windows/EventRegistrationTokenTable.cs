// Stand-in for the Windows Runtime event registration table
// (System.Runtime.InteropServices.WindowsRuntime): the handlers of one event, each under a token.
using System.Collections.Generic;
using System.Threading;

namespace System.Runtime.InteropServices.WindowsRuntime
{
    public struct EventRegistrationToken
    {
        internal ulong Value;
    }

    public sealed class EventRegistrationTokenTable<T> where T : class
    {
        private readonly List<KeyValuePair<EventRegistrationToken, T>> handlers = new List<KeyValuePair<EventRegistrationToken, T>>();

        private ulong lastToken;

        private T invocationList;

        /// <summary>
        /// All handlers combined into one delegate, in the order they were added; null when there are none.
        /// </summary>
        public T InvocationList
        {
            get { return invocationList; }
        }

        public static EventRegistrationTokenTable<T> GetOrCreateEventRegistrationTokenTable(ref EventRegistrationTokenTable<T> refEventTable)
        {
            Interlocked.CompareExchange(ref refEventTable, new EventRegistrationTokenTable<T>(), null);
            return refEventTable;
        }

        public EventRegistrationToken AddEventHandler(T handler)
        {
            if (handler == null)
            {
                return default(EventRegistrationToken);
            }

            lock (handlers)
            {
                var token = new EventRegistrationToken { Value = ++lastToken };
                handlers.Add(new KeyValuePair<EventRegistrationToken, T>(token, handler));
                Rebuild();
                return token;
            }
        }

        /// <summary>
        /// Removes the handler added last that equals the given one.
        /// </summary>
        public void RemoveEventHandler(T handler)
        {
            lock (handlers)
            {
                int index = handlers.FindLastIndex(entry => entry.Value.Equals(handler));
                if (index >= 0)
                {
                    handlers.RemoveAt(index);
                    Rebuild();
                }
            }
        }

        private void Rebuild()
        {
            Delegate combined = null;
            foreach (var entry in handlers)
            {
                combined = Delegate.Combine(combined, entry.Value as Delegate);
            }

            invocationList = combined as T;
        }
    }
}
