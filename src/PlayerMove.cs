/*
 * Moves the player from joystick input through a Rigidbody2D on each physics step, driving the Run
 * animation and the footstep audio. It plays an Idle2 trigger after five seconds without movement.
 * Losing focus, or being unable to move, stops the player at once.
 */
using UnityEngine;

public class PlayerMove : BaseMove
{
    public Joystick joystick;
    Rigidbody2D rigi;

    float idle2Time = 0f;
    const float IDLE2_MAX_TIME = 5f;

    public Transform bodyToFacing;
    public AudioSource footStepAudio;
    void Start()
    {
        rigi = GetComponent<Rigidbody2D>();
        ResetSpeed(false);
        this.registerListener(EventID.ON_LOSE_FOCUS, (sender, param) =>
        {
            StopMove();
        });
    }
    
    void StopMove() {
        rigi.velocity = Vector2.zero;
        footStepAudio.enabled = false;
        anim.SetBool("Run", false);
    }    
    void FixedUpdate()
    {
        if (isCanMove)
        {
            anim.SetBool("Run", true);
            // Confusion flips both axes, so pushing right moves the player left.
            direction = (Vector2.right * joystick.Horizontal + Vector2.up * joystick.Vertical) * (isConfuse ? -1 : 1);

            // Normalizing keeps diagonal speed equal to straight speed. At a 0.02 s fixed step, 50
            // * fixedDeltaTime is 1, so the velocity equals speed.
            rigi.velocity = direction.normalized * speed * (50) * Time.fixedDeltaTime;
            
            if (direction != Vector2.zero)
            {
                idle2Time = 0;
                anim.SetBool("Run", true);
                footStepAudio.enabled = true;
            }
            else
            {
                anim.SetBool("Run", false);
                footStepAudio.enabled = false;
            }
        }
        else {
            StopMove();
        }

        // Joystick movement zeroes the counter, so Idle2 fires only after more than 5 s without
        // it, and then again every 5 s.
        idle2Time += Time.fixedDeltaTime;
        if (idle2Time > IDLE2_MAX_TIME)
        {
            idle2Time = 0;
            anim.SetTrigger("Idle2");
        }
    }

    /// <summary>
    /// Once the base class has updated its state, a character that can no longer move is halted
    /// immediately rather than on the next FixedUpdate.
    /// </summary>
    public override void SetOnActive(bool active)
    {
        base.SetOnActive(active);
        if (!isCanMove)
        {
            rigi.velocity = Vector2.zero;
            anim.SetBool("Run", false);
            footStepAudio.enabled = false;
        }
            
            
    }

    public override void Facing(bool isRight)
    {
        // The base scale size is read once, while scale is still zero, and then reused, so
        // repeated flips never compound.
        if (scale == 0)
        {
            scale = Mathf.Abs(bodyToFacing.localScale.x);
        }

        if (isRight)
        {
            bodyToFacing.localScale = new Vector3(scale * 1f, scale, scale);
        }
        else
        {
            bodyToFacing.localScale = new Vector3(scale * -1f, scale, scale);
        }
    }
}
