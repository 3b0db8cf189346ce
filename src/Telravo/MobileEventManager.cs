/*
 * Event bus kept on a singleton component. Listeners register per EventArgs subtype together with
 * an owning GameObject. Events are delivered either at once through TriggerEvent or later through
 * QueueEvent, which Update drains under a per-frame budget. Typed handlers are wrapped into
 * untyped delegates and stored under the event's exact runtime type, so an event of a derived type
 * reaches only listeners registered for that exact type. Removal is deferred by one frame through
 * a coroutine, and listeners whose GameObject has been destroyed are pruned on each trigger.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Telravo
{
    public class MobileEventManager<TMono> : Singleton<TMono> where TMono : MonoBehaviour
    {
        public delegate void EventDelegate<T>(T e) where T : EventArgs;
        public delegate void EventDelegate(EventArgs e);

        public bool debug;

        public Dictionary<Type, List<EventObject>> listenerDelegates = new Dictionary<Type, List<EventObject>>();
        public Queue<EventArgs> eventsQueue = new Queue<EventArgs>();

        public class EventObject
        {
            public EventDelegate del;
            public GameObject target;

            public EventObject(EventDelegate del, GameObject target)
            {
                this.del    = del;
                this.target = target;
            }
        }

        public void AddListener<T>(EventDelegate<T> del, GameObject target) where T : EventArgs
        {
            EventDelegate eventDelegate = e => del(e as T);

            List<MobileEventManager<TMono>.EventObject> list;

            if(listenerDelegates.TryGetValue(typeof(T), out list) == false)
            {
                list = new List<MobileEventManager<TMono>.EventObject>();
            }

            list.Add(new EventObject(eventDelegate, target));
            // Writing the list back is what stores a newly created list; for an existing list it
            // is a no-op.
            listenerDelegates[typeof(T)] = list;
        }

        public void RemoveListener<T>(GameObject target) where T : EventArgs
        {
            if(this != null)
            {
                // The null check uses Unity's overloaded equality, so nothing is started once the
                // manager object has been destroyed.
                StartCoroutine(RemoveLlistenerIE<T>(target));
            }
        }

        private IEnumerator RemoveLlistenerIE<T>(GameObject target) where T : EventArgs
        {
            // The removal runs on the next frame, so the listeners stay registered and keep
            // receiving events for the rest of the current one.
            yield return null;

            if(listenerDelegates != null && listenerDelegates.TryGetValue(typeof(T), out var list))
            {
                // Removes every listener for T registered with this target, not just one.
                list.RemoveAll(x => x.target == target);
            }
        }

        /// <summary>
        /// Вставляет обработку события в очередь, события которые еще обрабатываются
        /// </summary>
        /// <param name="e"></param>
        public void QueueEvent(EventArgs e)
        {
            // Events whose type has no registered list are dropped rather than queued.
            if(listenerDelegates.TryGetValue(e.GetType(), out var list))
            {
                eventsQueue.Enqueue(e);
            }
        }

        /// <summary>
        ///  Вызывает обработку события в этом кадре
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public void TriggerEvent(EventArgs e)
        {
            if(listenerDelegates.TryGetValue(e.GetType(), out var list))
            {
                // A destroyed target compares equal to null under Unity's equality, so its
                // listeners are pruned here before dispatch.
                listenerDelegates[e.GetType()].RemoveAll(x => x.target == null);

                // Iterating a copy lets handlers add or remove listeners during dispatch without
                // breaking enumeration.
                foreach(EventObject item in list.ToArray())
                {
                    item.del(e);
                }
            }
        }

        private void Update()
        {
            float elapsed = 0;

            while(eventsQueue.Count > 0)
            {
                // Example: with a deltaTime of 0.005, elapsed after each event is 0.005, then
                // 0.010, then 0.015, so three events run before the loop returns; the remaining
                // events wait for later frames.
                if(elapsed > 0.01f) // Лимит на кадр 10МС
                {
                    return;
                }

                TriggerEvent(eventsQueue.Dequeue());
                elapsed += Time.deltaTime;
            }
        }
    }
}
