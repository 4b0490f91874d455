/*
 * Abstract base for skill assets: a derived skill receives its MonoBehaviour owner through
 * SetOwner, resolves owner components in OnStart, and is cast through Active, which often runs
 * ActiveIE.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class SkillSO : ScriptableObject
{
    public float coolDownTime;
    /// <summary>
    /// Timed skills start their coroutines on this owner, because a ScriptableObject cannot run
    /// coroutines itself.
    /// </summary>
    protected MonoBehaviour owner;
    public AudioClip castSkillAudio;

    public void SetOwner(MonoBehaviour _owner)
    {
        owner = _owner;
    }

    public abstract void Active(object obj);

    protected abstract IEnumerator ActiveIE();
    public abstract void OnStart();
}
