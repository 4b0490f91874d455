using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level nodes of one zone on the world map: stars earned, lock, the selected level and the
/// level to play next. A tap on a node reports its level index.
/// </summary>
public class LevelNodeControlUI : MonoBehaviour
{
    [Serializable]
    public class LevelNode
    {
        public Button Button;
        public Image[] Stars;
        public GameObject Lock;
        public GameObject Select;
        public GameObject Current;
    }

    [SerializeField]
    private LevelNode[] _nodes;
    [SerializeField]
    private SpriteData _starSprites;
    [SerializeField]
    private GameObject[] _zoneMaps;
    [SerializeField]
    private float _starDelay = 0.3f;

    private Action<int> _onSelectLevel;

    private void Awake()
    {
        for (int i = 0; i < _nodes.Length; i++)
        {
            int level = i;
            _nodes[i].Button.onClick.AddListener(() => _onSelectLevel(level));
        }
    }

    public void SetZone(int zone)
    {
        for (int i = 0; i < _zoneMaps.Length; i++)
        {
            _zoneMaps[i].SetActive(i == zone);
        }
    }

    /// <summary>
    /// A level is locked until the one before it has its first star, as in PlayerStages.
    /// </summary>
    public void Init(ZoneInfo zone, Action<int> onSelectLevel)
    {
        _onSelectLevel = onSelectLevel;
        for (int i = 0; i < _nodes.Length; i++)
        {
            _nodes[i].Lock.SetActive(i > 0 && !zone.LevelInfos[i - 1].IsUnlocked);
            SetStars(i, zone.LevelInfos[i].TotalStars);
        }
    }

    public void SetSelectNode(int level)
    {
        for (int i = 0; i < _nodes.Length; i++)
        {
            _nodes[i].Select.SetActive(i == level);
        }
    }

    public void SetCurrentNode(int level)
    {
        for (int i = 0; i < _nodes.Length; i++)
        {
            _nodes[i].Current.SetActive(i == level);
        }
    }

    /// <summary>
    /// Lights the stars earned since the last visit one by one, in real time so a paused game
    /// still shows them.
    /// </summary>
    public void ShowReward(int level, int fromStar, int toStar)
    {
        StartCoroutine(RewardRoutine(level, fromStar, toStar));
    }

    private IEnumerator RewardRoutine(int level, int fromStar, int toStar)
    {
        SetStars(level, fromStar);
        for (int star = fromStar; star < toStar; star++)
        {
            yield return new WaitForSecondsRealtime(_starDelay);
            _nodes[level].Stars[star].sprite = _starSprites.SpriteOn;
        }
    }

    private void SetStars(int level, int count)
    {
        Image[] stars = _nodes[level].Stars;
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].sprite = i < count ? _starSprites.SpriteOn : _starSprites.SpriteOff;
        }
    }
}
