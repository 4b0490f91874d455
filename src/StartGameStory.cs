/*
 * Plays the opening story as three chained acts. Each coroutine waits or shows a reaction object
 * for three seconds, starts a dialogue, and registers the next act to run when that dialogue ends;
 * the last act loads the Tutorial scene. Talker changes reported by the dialogue manager swap
 * which chat bubble is visible.
 */
using System;
using System.Collections;
using UnityEngine;

public class StartGameStory : MonoBehaviour
{
    [SerializeField] private GameObject _startle, _what;
    [SerializeField] private GameObject _chatNpc, _chatBanana;
    [SerializeField] private DialogueData[] _datas;

    private DialogueManager _dialogue;
    private GameObject _currentChat;

    private void Start()
    {
        _dialogue = DialogueManager.Instance;
        _dialogue.OnCharacterTalk = OnChangeTalker;

        _currentChat = _chatBanana;

        StartCoroutine(ActOne());
    }

    private IEnumerator ActOne()
    {
        yield return new WaitForSeconds(3.0f);
        // _datas must hold at least seven entries: 0 and 1 here, 2 in act two, and 3 to 6 in act
        // three.
        DialogueData[] first = new DialogueData[2];
        first[0] = _datas[0];
        first[1] = _datas[1];
        _dialogue.Show(first);
        _dialogue.RegisterOnEnd(() => StartCoroutine(ActTwo()));
    }

    private IEnumerator ActTwo()
    {
        _currentChat.SetActive(false);
        _startle.SetActive(true);
        yield return new WaitForSeconds(3.0f);
        _startle.SetActive(false);

        _dialogue.Show(_datas[2]);
        _dialogue.RegisterOnEnd(() => StartCoroutine(ActThree()));
    }

    private IEnumerator ActThree()
    {
        _currentChat.SetActive(false);
        _what.SetActive(true);
        yield return new WaitForSeconds(3.0f);
        _what.SetActive(false);

        DialogueData[] second = new DialogueData[4];
        Array.Copy(_datas, 3, second, 0, 4);
        _dialogue.Show(second);

        _dialogue.RegisterOnEnd(() => LoadingBetweenScenes.LoadScene("Tutorial"));
    }

    private void OnChangeTalker(ETalker talker)
    {
        // The previous bubble is hidden first; a talker that is not listed leaves none shown,
        // while _currentChat keeps the old one.
        _currentChat.SetActive(false);

        switch (talker)
        {
            case ETalker.Banana:
                _chatBanana.SetActive(true);
                _currentChat = _chatBanana;
                break;
            case ETalker.NpcWeapon:
                _chatNpc.SetActive(true);
                _currentChat = _chatNpc;
                break;
        }
    }
}
