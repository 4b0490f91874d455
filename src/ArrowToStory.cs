using UnityEngine;

public class ArrowToStory : MonoBehaviour {

    private GameObject currTarget;
    private GameObject player;
    public SpriteRenderer spRen;
    private bool isActive;

    void Awake()
    {
    }

    void Start()
    {
        // The event parameter must be the target GameObject; it is cast directly.
        EventDispatcherExtendsion.registerListener(this, EventID.DISPLAY_STORY_ARROW, delegate (Component sender, object param) {
            SetTarget((GameObject)param);
        });
        EventDispatcherExtendsion.registerListener(this, EventID.HIDE_STORY_ARROW, delegate (Component sender, object param) {
            UnDisplay();
        });
        // Stays hidden until a target is posted.
        UnDisplay();
        player = GameObject.FindGameObjectWithTag("Player");
    }

    private void SetTarget (GameObject target)
    {
        isActive = true;
        spRen.enabled = true;
        currTarget = target;
    }

    private void UnDisplay()
    {
        spRen.enabled = false;
        isActive = false;
    }

    void Update()
    {
        if (isActive)
        {
            // The player may not exist yet at Start, so the lookup is retried while the arrow is
            // active, and the arrow waits until it is found.
            if (player == null)
            {
                player = GameObject.FindGameObjectWithTag("Player");
            }

            if (currTarget != null && player != null)
            {
                //get distance between story point and player if < 5m then display arrow display at story point else display above player head
                if (Vector2.Distance(player.transform.position, currTarget.transform.position) < 5f)
                {
                    // Within 5 units of the goal the arrow hovers 3 units above it; farther away
                    // it sits on the player.
                    var pos = currTarget.transform.position;
                    pos.y += 3;
                    transform.position = pos;
                }
                else
                {
                    transform.position = player.transform.position;
                }

                // calculate rotation angle
                var toTarget = currTarget.transform.position - transform.position;
                float length = toTarget.magnitude;
                var normalized = toTarget / length;

                // Heading in degrees about the Z axis; a target straight above gives 90, straight
                // left 180.
                float angle = Mathf.Atan2(normalized.y, normalized.x) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            }
            
        }
    }
}
