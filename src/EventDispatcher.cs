using System;
using System.Collections.Generic;
using PririVio.Core.Base;
using UnityEngine;

namespace PririVio.Core.EventController
{
    /// <summary>
    /// Game-wide event bus. It lives on across scene loads; a listener whose MonoBehaviour has been
    /// destroyed is skipped and dropped at the next post of its event.
    /// </summary>
    public class EventDispatcher : Singleton<EventDispatcher>
    {
        private class Listener
        {
            public MonoBehaviour Owner;
            public Action<Component, object> Callback;
        }

        private readonly Dictionary<EventID, List<Listener>> _listeners = new Dictionary<EventID, List<Listener>>();

        public void RegisterListener(EventID id, MonoBehaviour owner, Action<Component, object> callback)
        {
            if (!_listeners.TryGetValue(id, out var list))
            {
                list = new List<Listener>();
                _listeners.Add(id, list);
            }
            list.Add(new Listener { Owner = owner, Callback = callback });
        }

        public void PostEvent(EventID id, Component sender, object param = null)
        {
            if (!_listeners.TryGetValue(id, out var list))
            {
                return;
            }

            // A copy, because callbacks may register new listeners while the post runs.
            foreach (var listener in list.ToArray())
            {
                if (listener.Owner == null)
                {
                    list.Remove(listener);
                    continue;
                }
                listener.Callback(sender, param);
            }
        }
    }
}
