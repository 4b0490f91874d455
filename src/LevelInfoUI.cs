using UnityEngine;

/// <summary>
/// The selected level's missions on the world map panel, one row each with its star.
/// </summary>
public class LevelInfoUI : MonoBehaviour
{
    [SerializeField]
    private MissionRowUI[] _rows;

    private PanelActive _panel;

    private void Awake()
    {
        _panel = GetComponent<PanelActive>();
    }

    public void Init(LevelData data)
    {
        MissionInfo[] missions = data.MissionArray;
        for (int i = 0; i < _rows.Length; i++)
        {
            bool hasMission = i < missions.Length;
            _rows[i].gameObject.SetActive(hasMission);
            if (hasMission)
            {
                _rows[i].Init(missions[i]);
                _rows[i].SetStar();
            }
        }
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
