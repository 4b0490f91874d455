/*
 * A component class with no members or behaviour.
 */
using UnityEngine;
using UnityEngine.U2D;
using TMPro;
using UnityEngine.UI;

public class GunManager : MonoBehaviour {

    

}
