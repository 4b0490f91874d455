/*
 * Destroys its own GameObject whenever DestroyByAnim is invoked.
 */
using UnityEngine;

public class DestroyByEvent : MonoBehaviour {

	public void DestroyByAnim()
    {
        Destroy(gameObject);
    }
}
