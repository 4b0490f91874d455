/*
 * Posts a CANT_DIE event one second after the object starts.
 */
using UnityEngine;
using System.Collections;

public class CantDieAttach : MonoBehaviour {

	IEnumerator Start () 
    {
        yield return new WaitForSeconds(1);
        EventDispatcherExtendsion.postEvent(this, EventID.CANT_DIE);
    }
}
