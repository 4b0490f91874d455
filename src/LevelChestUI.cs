using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The zone's star bar with its chests. The stars are shared evenly between the chests, so with 15
/// stars and five chests each chest is ready at the next 3 stars.
/// </summary>
public class LevelChestUI : MonoBehaviour
{
    [SerializeField]
    private Image _progress;
    [SerializeField]
    private Text _starCount;
    [SerializeField]
    private Button[] _chests;
    [SerializeField]
    private GameObject[] _ready;
    [SerializeField]
    private GameObject[] _opened;

    private Action<int> _onOpenChest;

    private void Awake()
    {
        for (int i = 0; i < _chests.Length; i++)
        {
            int chestIndex = i;
            _chests[i].onClick.AddListener(() => _onOpenChest(chestIndex));
        }
    }

    public void Init(ZoneInfo zone, float maxStar, Action<int> onOpenChest)
    {
        _onOpenChest = onOpenChest;
        _progress.fillAmount = zone.TotalStar / maxStar;
        _starCount.text = zone.TotalStar + "/" + maxStar;

        float starPerChest = maxStar / _chests.Length;
        for (int i = 0; i < _chests.Length; i++)
        {
            bool opened = zone.ChestOpened[i];
            _opened[i].SetActive(opened);
            _ready[i].SetActive(!opened && zone.TotalStar >= starPerChest * (i + 1));
        }
    }

    public void OpenChest(int chestIndex)
    {
        _ready[chestIndex].SetActive(false);
        _opened[chestIndex].SetActive(true);
    }
}
