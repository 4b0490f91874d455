using System;
using PririVio.Core.EventController;
using UnityEngine;

public static class EventDispatcherExtendsion
{
    /// <summary>
    /// The callback lives as long as listener does; it gets the posting component and the payload.
    /// </summary>
    public static void registerListener(this MonoBehaviour listener, EventID eventID, Action<Component, object> callback)
    {
        EventDispatcher.Instance.RegisterListener(eventID, listener, callback);
    }

    public static void postEvent(this MonoBehaviour sender, EventID eventID, object param = null)
    {
        EventDispatcher.Instance.PostEvent(eventID, sender, param);
    }
}
