/*
 * Lets the user drag this object with the mouse. Update tracks the cursor's world position each
 * frame and stores the change since last frame. OnMouseDrag moves the object by that change.
 */
using UnityEngine;

namespace Spine.Unity.Examples {
    public class DraggableTransform : MonoBehaviour
    {
        Vector2 mousePreviousWorld;
        Vector2 mouseDeltaWorld;
        Camera mainCamera;

        void Start()
        {
            mainCamera = Camera.main;
        }

        void Update()
        {
            Vector2 mouseCurrent = Input.mousePosition;
            // The depth is the negated camera z, so the cursor is projected onto the z = 0 plane
            // when the camera looks along +z.
            Vector2 mouseCurrentWorld = mainCamera.ScreenToWorldPoint(new Vector3(mouseCurrent.x, mouseCurrent.y, -mainCamera.transform.position.z));
            mouseDeltaWorld = mouseCurrentWorld - mousePreviousWorld;
            mousePreviousWorld = mouseCurrentWorld;
        }

        void OnMouseDrag()
        {
            // Translate uses local space by default, so rotating the object would change the drag
            // direction.
            transform.Translate(mouseDeltaWorld);
        }
    }
}
