/*
 * Keeps one lazily created global event bus that maps each event type to one combined delegate.
 * AddListener wraps a typed handler in an untyped delegate that casts back to the handler's type,
 * records the wrapper under the handler so RemoveListener can find it, and chains it onto that
 * type's delegate. Raise looks up the event's exact runtime type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TorviMex.Events
{
    public class EventSystem
    {
        public delegate void EventDelegate<T>(T e) where T : BaseEvent;
        private delegate void EventDelegate(BaseEvent e);

        private static EventSystem instanceInternal = null;

        public static EventSystem Instance
        {
            get
            {
                if (instanceInternal == null) 
                {
                    instanceInternal = new EventSystem();
                }

                return instanceInternal;
            }
        }

        /// <summary>
        /// One multicast delegate per event type; a type's entry is removed when its last wrapper
        /// is taken out.
        /// </summary>
        private Dictionary<System.Type, EventDelegate> delegates = new Dictionary<System.Type, EventDelegate>();
        /// <summary>
        /// Maps each registered handler to its wrapper, because a freshly built lambda would not
        /// equal the one chained into delegates.
        /// </summary>
        private Dictionary<System.Delegate, EventDelegate> delegateLookup = new Dictionary<System.Delegate, EventDelegate>();

        public void AddListener<T>(EventDelegate<T> del) where T : BaseEvent
        {
            // Early-out if we've already registered this delegate
            if (delegateLookup.ContainsKey(del)) return;

            // Create a new non-generic delegate which calls our generic one.
            // This is the delegate we actually invoke.
            EventDelegate internalDelegate = (e) => del((T)e);
            delegateLookup[del] = internalDelegate;

            EventDelegate tempDel;
            if (delegates.TryGetValue(typeof(T), out tempDel))
            {
                // += builds a new delegate, so the combined result must be stored back into the
                // dictionary.
                delegates[typeof(T)] = tempDel += internalDelegate;
            }
            else
            { 
                delegates[typeof(T)] = internalDelegate;
            }
        }

        public void RemoveListener<T>(EventDelegate<T> del) where T : BaseEvent
        {
            EventDelegate internalDelegate;
            if (delegateLookup.TryGetValue(del, out internalDelegate))
            {
                EventDelegate tempDel;
                if (delegates.TryGetValue(typeof(T), out tempDel))
                {
                    tempDel -= internalDelegate;
                    if (tempDel == null)
                    {
                        delegates.Remove(typeof(T));
                    }
                    else
                    {
                        delegates[typeof(T)] = tempDel;
                    }
                }

                delegateLookup.Remove(del);
            }
        }

        public void Raise(BaseEvent e)
        {
            EventDelegate del;
            // Matching is by runtime type only, e.g. raising a SwitchPanelEvent reaches
            // SwitchPanelEvent listeners but not UIEvent ones.
            if (delegates.TryGetValue(e.GetType(), out del))
            {
                del.Invoke(e);
            }
        }
    }
}
