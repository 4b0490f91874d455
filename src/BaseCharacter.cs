using UnityEngine;

/// <summary>
/// Common base of every character part that freeze and stun pause (ReceiveDebuff.ActiveMono).
/// </summary>
public class BaseCharacter : MonoBehaviour
{
    [HideInInspector]
    public bool isOnActive = true;

    public virtual void SetOnActive(bool active)
    {
        isOnActive = active;
    }
}
