using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The typed input of the host, one action a line, each answered by the text the host prints:
/// tap NAME, press NAME, release NAME, stick X Y, wait SECONDS, screen, quit.
/// Tests call <see cref="Do"/> directly (after Scenes.Register and Start).
/// </summary>
public static class HostInput
{
    /// <summary>Game time run after an action so that it takes effect before the screen is shown.</summary>
    public const float Settle = 0.1f;

    // Objects a finger is held on (press NAME), by name, until release NAME.
    private static readonly Dictionary<string, GameObject> held = new Dictionary<string, GameObject>();

    /// <summary>Loads scene 0 and runs the first frames, as the player does on launch.</summary>
    public static string Start()
    {
        held.Clear();
        SceneManager.LoadScene(0);
        EngineHost.Run(Settle);
        return HostScreen.Show();
    }

    /// <summary>Runs one typed line and returns what the host prints after it.</summary>
    public static string Do(string line)
    {
        string[] parts = (line ?? string.Empty).Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
            return string.Empty;
        string verb = parts[0].ToLowerInvariant();
        string arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;

        if (arg.Length == 0 && (verb == "tap" || verb == "press" || verb == "release"))
            return "no name given: " + verb + " NAME";
        string said;
        switch (verb)
        {
            case "tap":
                said = Tap(arg);
                break;
            case "press":
                said = Press(arg);
                break;
            case "release":
                said = Release(arg);
                break;
            case "stick":
                said = Stick(arg);
                break;
            case "wait":
                float seconds;
                if (!Parse(arg, out seconds) || seconds < 0f)
                    return "no wait: wait SECONDS";
                EngineHost.Run(seconds);
                return HostScreen.Show();
            case "screen":
                return HostScreen.Show();
            case "quit":
                return "bye";
            default:
                return "no action '" + verb + "' (tap NAME, press NAME, release NAME, stick X Y, wait SECONDS, screen, quit)";
        }
        if (said.StartsWith("no ", StringComparison.Ordinal))
            return said;
        EngineHost.Run(Settle);
        return said + "\n" + HostScreen.Show();
    }

    // tap: what the event system sends to the object under a finger that touches and lifts:
    // pointer down, pointer up, click (Button.onClick), each to the first handler up the hierarchy.
    // The touch also shows as mouse button 0 (Input), as Unity's touch-to-mouse simulation does.
    private static string Tap(string name)
    {
        GameObject target = null;
        foreach (GameObject go in HostScreen.ActiveObjectsNamed(name))
        {
            Button button = go.GetComponent<Button>();
            if (button != null && HostScreen.CanTap(button))
            {
                target = go;
                break;
            }
        }
        if (target == null)
        {
            foreach (GameObject go in HostScreen.ActiveObjectsNamed(name))
            {
                if (go.GetComponent<Button>() == null && HostScreen.Touchable(go))
                {
                    target = go;
                    break;
                }
            }
        }
        if (target == null)
            return "no button to tap named '" + name + "'";
        Input.SetMouseButton(0, true);
        Send<IPointerDownHandler>(target, (h, e) => h.OnPointerDown(e));
        Input.SetMouseButton(0, false);
        Send<IPointerUpHandler>(target, (h, e) => h.OnPointerUp(e));
        Send<IPointerClickHandler>(target, (h, e) => h.OnPointerClick(e));
        return "tapped " + name;
    }

    // press/release: a finger held on the object (pointer down ... pointer up), as a hold button's
    // EventTrigger (shoot: PointerDown → InputManager.ShootPress, PointerUp → ShootRelease) gets it.
    private static string Press(string name)
    {
        foreach (GameObject go in HostScreen.ActiveObjectsNamed(name))
        {
            if (HostScreen.Touchable(go) && Handler<IPointerDownHandler>(go) != null)
            {
                Input.SetMouseButton(0, true);
                Send<IPointerDownHandler>(go, (h, e) => h.OnPointerDown(e));
                held[name] = go;
                return "pressed " + name;
            }
        }
        return "no button to press named '" + name + "'";
    }

    private static string Release(string name)
    {
        GameObject go;
        if (!held.TryGetValue(name, out go))
            return "no pressed button named '" + name + "'";
        held.Remove(name);
        if (held.Count == 0)
            Input.SetMouseButton(0, false);
        if (go == null)
            return "released " + name + " (it is gone)";
        Send<IPointerUpHandler>(go, (h, e) => h.OnPointerUp(e));
        if (HostScreen.Touchable(go))
            Send<IPointerClickHandler>(go, (h, e) => h.OnPointerClick(e));
        return "released " + name;
    }

    private static string Stick(string arg)
    {
        string[] xy = arg.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        float x, y;
        if (xy.Length != 2 || !Parse(xy[0], out x) || !Parse(xy[1], out y))
            return "no stick values: stick X Y (each -1..1)";
        Joystick joystick = null;
        foreach (GameObject go in EngineHost.AllGameObjects())
        {
            Joystick j = go.GetComponent<Joystick>();
            if (j != null && j.isActiveAndEnabled)
            {
                joystick = j;
                break;
            }
        }
        if (joystick == null)
            return "no joystick on screen";
        joystick.SetAxes(x, y);
        return "stick " + HostScreen.Num(joystick.Horizontal) + " " + HostScreen.Num(joystick.Vertical);
    }

    private static bool Parse(string s, out float v)
    {
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v);
    }

    // Unity's ExecuteEvents.ExecuteHierarchy: the first object from go up its parents with an
    // active, enabled handler of this kind gets the event (all its handlers of that kind).
    private static GameObject Handler<T>(GameObject go) where T : class
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            foreach (T handler in t.GetComponents<T>())
            {
                if (handler is Behaviour b && !b.isActiveAndEnabled)
                    continue;
                return t.gameObject;
            }
        }
        return null;
    }

    private static void Send<T>(GameObject go, Action<T, PointerEventData> call) where T : class
    {
        GameObject target = Handler<T>(go);
        if (target == null)
            return;
        var data = new PointerEventData(null);
        foreach (T handler in target.GetComponents<T>())
        {
            if (handler is Behaviour b && !b.isActiveAndEnabled)
                continue;
            try
            {
                call(handler, data);
            }
            catch (Exception e)
            {
                // The event system logs a handler's exception and goes on, as Unity does.
                EngineHost.Exceptions.Add(e);
                Debug.LogException(e);
            }
        }
    }
}
