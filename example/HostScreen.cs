using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// What the screen shows: walks the live objects (scene roots, kept-across-loads ones included) in
/// hierarchy order and prints, grouped by the open panel they sit in, each visible Text with its
/// object's name, sliders, filled bars, shown sprites and the buttons that can be tapped.
/// </summary>
public static class HostScreen
{
    public static string Show()
    {
        var sb = new StringBuilder();
        Scene scene = SceneManager.GetActiveScene();
        sb.Append("-- scene ").Append(scene.buildIndex).Append(' ').Append(scene.name)
          .Append(", ").Append(Time.unscaledTime.ToString("0.00", CultureInfo.InvariantCulture)).Append(" s");
        if (Time.timeScale != 1f)
            sb.Append(", timeScale ").Append(Num(Time.timeScale));
        sb.Append('\n');

        var groups = new List<Group>();
        var world = new Group { Path = "(world)" };
        groups.Add(world);
        foreach (GameObject root in EngineHost.SceneRoots())
            Walk(root.transform, world, groups, true, false);

        foreach (Group g in groups)
        {
            if (g.Lines.Count == 0 && g.Buttons.Count == 0 && g == world)
                continue;
            sb.Append('[').Append(g.Path).Append("]\n");
            foreach (string l in g.Lines)
                sb.Append("  ").Append(l).Append('\n');
            if (g.Buttons.Count > 0)
                sb.Append("  buttons: ").Append(string.Join(", ", g.Buttons)).Append('\n');
        }
        return sb.ToString().TrimEnd('\n');
    }

    private class Group
    {
        public string Path;
        public readonly List<string> Lines = new List<string>();
        public readonly List<string> Buttons = new List<string>();
    }

    private static void Walk(Transform t, Group group, List<Group> groups, bool visible, bool isLabel)
    {
        GameObject go = t.gameObject;
        if (!go.activeSelf)
            return;

        CanvasGroup cg = go.GetComponent<CanvasGroup>();
        if (cg != null && cg.enabled && cg.alpha <= 0f)
            visible = false;
        Canvas canvas = go.GetComponent<Canvas>();
        if (canvas != null && !canvas.enabled)
            visible = false;

        if (visible && IsPanel(go))
        {
            var g = new Group { Path = group.Path == "(world)" ? go.name : group.Path + "/" + go.name };
            groups.Add(g);
            group = g;
        }

        if (visible)
        {
            Text text = go.GetComponent<Text>();
            if (!isLabel && Shows(text))
                group.Lines.Add(go.name + ": " + OneLine(text.text));
            TextMesh mesh = go.GetComponent<TextMesh>();
            if (mesh != null && !string.IsNullOrEmpty(mesh.text))
                group.Lines.Add(go.name + ": " + OneLine(mesh.text));
            Slider slider = go.GetComponent<Slider>();
            if (slider != null && slider.enabled)
                group.Lines.Add(go.name + ": " + Num(slider.value) + "/" + Num(slider.maxValue));
            if (go.GetComponent<FilledImage>() != null)
            {
                Image image = go.GetComponent<Image>();
                if (image != null && image.enabled)
                    group.Lines.Add(go.name + ": " + Mathf.RoundToInt(image.fillAmount * 100f) + "%");
            }
            if (go.GetComponent<ShownSprite>() != null)
            {
                Image image = go.GetComponent<Image>();
                SpriteRenderer renderer = go.GetComponent<SpriteRenderer>();
                Sprite sprite = image != null ? (image.enabled ? image.sprite : null) : renderer.enabled ? renderer.sprite : null;
                if (sprite != null)
                    group.Lines.Add(go.name + ": " + sprite.name);
            }
        }

        // A tappable button is listed with its label (the Texts right under it) in quotes.
        string entry = null;
        Button button = go.GetComponent<Button>();
        if (button != null)
        {
            if (CanTap(button))
                entry = go.name;
        }
        else if (go.GetComponent<EventTrigger>() != null)
        {
            if (Touchable(go))
                entry = go.name + " (hold)";
        }
        else if ((go.GetComponent<IPointerDownHandler>() != null || go.GetComponent<IPointerClickHandler>() != null) && Touchable(go))
            entry = go.name + " (touch)";
        if (entry != null)
        {
            string label = visible ? Label(t) : null;
            group.Buttons.Add(label != null ? entry + " \"" + label + "\"" : entry);
        }

        foreach (Transform child in t)
            Walk(child, group, groups, visible, entry != null && visible);
    }

    private static string Label(Transform t)
    {
        var parts = new List<string>();
        foreach (Transform child in t)
        {
            if (!child.gameObject.activeSelf)
                continue;
            Text text = child.GetComponent<Text>();
            if (Shows(text))
                parts.Add(OneLine(text.text));
        }
        return parts.Count > 0 ? string.Join(" ", parts) : null;
    }

    private static bool Shows(Text text)
    {
        return text != null && text.enabled && !string.IsNullOrEmpty(text.text) && text.color.a > 0f;
    }

    /// <summary>An open panel: an active object with an enabled Canvas or with PanelActive.</summary>
    public static bool IsPanel(GameObject go)
    {
        Canvas canvas = go.GetComponent<Canvas>();
        if (canvas != null && canvas.enabled)
            return true;
        return go.GetComponent<PanelActive>() != null;
    }

    /// <summary>
    /// A Button the finger can tap: active and enabled, interactable (no CanvasGroup above turns
    /// interaction off) and not under a CanvasGroup that lets raycasts through.
    /// </summary>
    public static bool CanTap(Button button)
    {
        return button.isActiveAndEnabled && button.IsInteractable() && Receives(button.gameObject);
    }

    /// <summary>An object a finger can touch: it receives raycasts and something from it up its parents handles a pointer event.</summary>
    public static bool Touchable(GameObject go)
    {
        if (!Receives(go))
            return false;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            foreach (IEventSystemHandler handler in t.GetComponents<IEventSystemHandler>())
            {
                if (handler is Behaviour b && !b.isActiveAndEnabled)
                    continue;
                if (handler is Selectable s && !s.IsInteractable())
                    continue;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when go is active, lies under the tap catcher that shows (the dialogue box), if one
    /// does, and no CanvasGroup from it up its parents lets raycasts through.
    /// </summary>
    public static bool Receives(GameObject go)
    {
        if (!go.activeInHierarchy)
            return false;
        CatchesTaps catcher = Object.FindObjectOfType<CatchesTaps>();
        Transform under = go.transform;
        while (catcher != null && under != null && under != catcher.transform)
            under = under.parent;
        if (under == null)
            return false;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            CanvasGroup cg = t.GetComponent<CanvasGroup>();
            if (cg != null && cg.enabled)
            {
                if (!cg.blocksRaycasts)
                    return false;
                if (cg.ignoreParentGroups)
                    break;
            }
        }
        return true;
    }

    /// <summary>Active objects with this name, in the order the screen lists them.</summary>
    public static List<GameObject> ActiveObjectsNamed(string name)
    {
        var found = new List<GameObject>();
        foreach (GameObject root in EngineHost.SceneRoots())
            Collect(root.transform, name, found);
        return found;
    }

    private static void Collect(Transform t, string name, List<GameObject> found)
    {
        if (!t.gameObject.activeSelf)
            return;
        if (t.gameObject.name == name)
            found.Add(t.gameObject);
        foreach (Transform child in t)
            Collect(child, name, found);
    }

    private static string OneLine(string s)
    {
        return s.Replace("\r", string.Empty).Replace("\n", " / ").Trim();
    }

    internal static string Num(float v)
    {
        return v.ToString("0.##", CultureInfo.InvariantCulture);
    }
}

/// <summary>
/// Marks an Image whose type is Filled in the scene (a progress or cooldown bar): the screen shows
/// its fillAmount.
/// </summary>
public class FilledImage : MonoBehaviour
{
}

/// <summary>
/// Marks a full-screen Image that catches every tap but those on what lies under it while it
/// shows (the dialogue box).
/// </summary>
public class CatchesTaps : MonoBehaviour
{
}

/// <summary>
/// Marks an Image or SpriteRenderer whose sprite the game swaps to show a result (a star on or
/// off, the story arrow): the screen shows its sprite's name while it is drawn.
/// </summary>
public class ShownSprite : MonoBehaviour
{
}

/// <summary>
/// What a PanelActive panel's Show and Hide clips do to it (their last frame): shown = the
/// CanvasGroup visible and taking taps, hidden = invisible and letting taps through. Called as
/// the clips' animation events.
/// </summary>
public class PanelClips : MonoBehaviour
{
    public void OnPanelShown()
    {
        Apply(GetComponent<CanvasGroup>(), true);
    }

    public void OnPanelHidden()
    {
        Apply(GetComponent<CanvasGroup>(), false);
    }

    public static void Apply(CanvasGroup group, bool shown)
    {
        group.alpha = shown ? 1f : 0f;
        group.interactable = shown;
        group.blocksRaycasts = shown;
    }
}
