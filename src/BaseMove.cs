using Pathfinding;
using UnityEngine;

/// <summary>
/// Movement stats and the path agent. speed = originalSpeed with the summed percent bonuses:
/// 4 with +50 and -20 gives 5.2. The agent's maxSpeed follows speed.
/// </summary>
public class BaseMove : BaseCharacter
{
    const float RANDOM_POINT_RADIUS = 3f;

    public Animator anim;
    public AIPath aiAStar;
    public float originalSpeed;

    [HideInInspector]
    public float speed;
    [HideInInspector]
    public float scale;
    [HideInInspector]
    public Vector2 direction;
    [HideInInspector]
    public Vector3 destination;
    [HideInInspector]
    public bool isCanMove = true;
    [HideInInspector]
    public bool isConfuse;
    [HideInInspector]
    public bool isSlow;

    float bonusSpeedPercent;

    protected virtual void Awake()
    {
        destination = transform.position;
        ResetSpeed(false);
    }

    /// <summary>
    /// Freeze and stun stop the character; ReceiveDebuff moves it again with CanMove(true) when
    /// nothing (root) still holds it.
    /// </summary>
    public override void SetOnActive(bool active)
    {
        base.SetOnActive(active);
        if (!active)
        {
            CanMove(false);
        }
    }

    public void SetSpeed(float value)
    {
        speed = value;
        ApplySpeed();
    }

    /// <summary>
    /// Back to originalSpeed; with keepBonus the percent bonuses still apply.
    /// </summary>
    public void ResetSpeed(bool keepBonus)
    {
        if (!keepBonus)
        {
            bonusSpeedPercent = 0;
        }
        // A slow of 100 percent or more stops the character instead of reversing it.
        speed = originalSpeed * (100 + bonusSpeedPercent) / 100f;
        if (speed < 0)
        {
            speed = 0;
        }
        ApplySpeed();
    }

    /// <summary>
    /// Adds a percent to the speed bonus; a negative percent slows, and the same call with the
    /// opposite sign takes it back.
    /// </summary>
    public void BonusSpeed(float percent)
    {
        bonusSpeedPercent += percent;
        ResetSpeed(true);
    }

    void ApplySpeed()
    {
        if (aiAStar != null)
        {
            aiAStar.maxSpeed = speed;
        }
    }

    public void CanMove(bool canMove)
    {
        isCanMove = canMove;
        if (aiAStar != null)
        {
            aiAStar.canMove = canMove;
        }
    }

    public virtual void GetConfuse(bool isConfuse)
    {
        this.isConfuse = isConfuse;
    }

    public virtual void MoveTo(Vector2 position)
    {
        destination = position;
    }

    public virtual void MoveByList()
    {
    }

    /// <summary>
    /// Mirrors the character on x; the first call keeps the authored size in scale.
    /// </summary>
    public virtual void Facing(bool isRight)
    {
        if (scale == 0)
        {
            scale = Mathf.Abs(transform.localScale.x);
        }
        Vector3 localScale = transform.localScale;
        transform.localScale = new Vector3(isRight ? scale : -scale, localScale.y, localScale.z);
    }

    /// <summary>
    /// A random point on the ground within a few units of the character.
    /// </summary>
    public Vector3 GetPointRandom()
    {
        Vector3 point = Random.insideUnitSphere * RANDOM_POINT_RADIUS;
        point.z = 0;
        return transform.position + point;
    }
}
