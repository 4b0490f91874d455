using UnityEngine;

/// <summary>
/// The selected level's missions on the world map panel, one row each with its star; it shows
/// and hides as a panel.
/// </summary>
public class LevelInfoUI : LevelMissionUI
{
    private PanelActive _panel;

    private void Awake()
    {
        _panel = GetComponent<PanelActive>();
    }

    public void Show()
    {
        _panel.SetActive(true);
    }

    public void Hide()
    {
        _panel.SetActive(false);
    }
}
