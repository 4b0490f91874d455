using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One hero icon in the hero strip: portrait, level, tick for the chosen hero and a frame whose
/// color marks the viewed hero.
/// </summary>
public class IconPickerUI : MonoBehaviour
{
    [SerializeField]
    private Image _bg;
    [SerializeField]
    private Image _icon;
    [SerializeField]
    private Text _level;
    [SerializeField]
    private GameObject _tick;
    [SerializeField]
    private Button _button;

    private int _index;
    private Action<int> _onClick;

    public Image BgImage => _bg;

    private void Awake()
    {
        _button.onClick.AddListener(() => _onClick(_index));
    }

    /// <summary>
    /// Can be called again to refresh the icon; a click calls the latest callback.
    /// </summary>
    public void Init(int index, int level, Sprite icon, Action<int> onClick)
    {
        _index = index;
        _onClick = onClick;
        _icon.sprite = icon;
        SetLevel(level);
    }

    public void SetTick(bool active)
    {
        _tick.SetActive(active);
    }

    public void SetLevel(int level)
    {
        _level.text = level.ToString();
    }
}
