using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dialogue box. Lines are shown one at a time and a tap on the box goes to the next one, so
/// it runs while the callers hold Time.timeScale at zero. Conversations shown while one is open are
/// appended to it; the end callbacks run once, after its last line.
/// </summary>
public class DialogueManager : AutoSingleton<DialogueManager>
{
    [SerializeField]
    private GameObject _box;
    [SerializeField]
    private Text _content;
    [SerializeField]
    private Button _next;
    /// <summary>
    /// One portrait per talker, indexed by (int)ETalker; the talker of the line is the one shown.
    /// </summary>
    [SerializeField]
    private GameObject[] _talkers;

    private readonly Queue<KeyValuePair<ETalker, string>> _lines = new Queue<KeyValuePair<ETalker, string>>();
    private readonly List<Action> _onEnd = new List<Action>();

    public Action<ETalker> OnCharacterTalk;

    protected override void Awake()
    {
        base.Awake();
        _next.onClick.AddListener(Next);
    }

    public void Show(DialogueData data)
    {
        Show(new DialogueData[] { data });
    }

    public void Show(DialogueData[] datas)
    {
        for (int i = 0; i < datas.Length; i++)
        {
            for (int j = 0; j < datas[i].Lines.Length; j++)
            {
                _lines.Enqueue(new KeyValuePair<ETalker, string>(datas[i].Talker, datas[i].Lines[j]));
            }
        }

        if (!_box.activeSelf)
        {
            ShowLine();
        }
    }

    /// <summary>
    /// Callbacks registered before or after Show run when the open conversation ends.
    /// </summary>
    public void RegisterOnEnd(Action onEnd)
    {
        _onEnd.Add(onEnd);
    }

    private void Next()
    {
        if (_lines.Count > 0)
        {
            ShowLine();
        }
        else
        {
            End();
        }
    }

    private void ShowLine()
    {
        KeyValuePair<ETalker, string> line = _lines.Dequeue();
        _box.SetActive(true);
        _content.text = line.Value;
        for (int i = 0; i < _talkers.Length; i++)
        {
            _talkers[i].SetActive(i == (int)line.Key);
        }

        if (OnCharacterTalk != null)
        {
            OnCharacterTalk(line.Key);
        }
    }

    /// <summary>
    /// The callbacks are taken off the list before they run, so one that shows a new conversation
    /// can register its own end callbacks.
    /// </summary>
    private void End()
    {
        _box.SetActive(false);

        Action[] callbacks = _onEnd.ToArray();
        _onEnd.Clear();
        for (int i = 0; i < callbacks.Length; i++)
        {
            callbacks[i]();
        }
    }
}
