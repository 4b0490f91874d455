/*
 * Draws one weapon cell with a border, icon, level, tick, info and new markers, and a border tint
 * that shows normal, greyed or green. Init must run first, because it stores the data, id and
 * transform that the click handler, SetNew and SetSibling use. It also registers the click that
 * reports the cell's Id to the owner's callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CellUI : MonoBehaviour
{
    [SerializeField]
    private Image _bg;
    [SerializeField]
    private Image _icon;
    [SerializeField]
    private Text _level;
    [SerializeField]
    private Button _button;
    [SerializeField]
    private GameObject _tick;
    [SerializeField]
    private GameObject _info;
    [SerializeField]
    private GameObject _new;

    private WeaponData _data;
    private bool _equiped;
    private bool _canChoose;
    private Action<int> _onClick;
    private float _secondCount;

    private Transform _transform;

    public int Id { get; set; }
    public WeaponData Data { get { return _data; } }

    /// <summary>
    /// Each call adds another listener, so calling Init twice on one cell makes a single click
    /// report twice.
    /// </summary>
    public void Init(int id, Sprite border, WeaponData data, Action<int> onClick)
    {
        Id = id;
        _data = data;
        _onClick = onClick;

        _transform = transform;

        _button.onClick.AddListener(OnClick);

        _icon.sprite = data.Icon;
        SetLevel(data.Level);
        SetBorder(border);
        SetTick(false);
        SetNormal();
        SetNew();
    }

    private void OnClick()
    {
        if (_onClick != null)
        {
            _onClick(Id);
        }
    }

    /// <summary>
    /// Adds a listener alongside the one from Init, so a click runs both the Id callback and this
    /// action.
    /// </summary>
    public void SetButton(Action onClick)
    {
        _button.onClick.AddListener(onClick.Invoke);
    }

    public void SetBorder(Sprite border)
    {
        _bg.sprite = border;
        // Sizes the image to the new sprite's native pixel size, so borders of different sizes
        // keep their own dimensions.
        _bg.SetNativeSize();
    }

    public void SetIcon(Sprite icon)
    {
        _icon.sprite = icon;
    }

    public void SetLevel(int level)
    {
        _level.text = level.ToString();
    }

    public void SetTick(bool active)
    {
        _tick.SetActive(active);
    }

    public void SetInfo(bool active)
    {
        _info.SetActive(active);
    }

    public void SetCantSelect()
    {
        _bg.color = Color.grey;
    }

    public void SetNormal()
    {
        _bg.color = Color.white;
    }

    public void SetGreen()
    {
        _bg.color = Color.green;
    }

    public void SetNew()
    {
        _new.SetActive(_data.isNew);
    }

    /// <summary>
    /// Puts back the given sprites and level 0 but leaves the tint and the info and new markers as
    /// they are.
    /// </summary>
    public void ResetCell(Sprite border, Sprite icon)
    {
        _bg.sprite = border;
        _icon.sprite = icon;
        SetLevel(0);
        _tick.SetActive(false);
    }

    public void SetSibling()
    {
        // _transform is set only by Init, so before Init this does nothing.
        if (_transform != null)
        {
            _transform.SetAsLastSibling();
        }
    }
}
