/*
 * A component with no fields or methods, so it adds no behaviour.
 */
using UnityEngine;
using Spine.Unity;

public class InitDataGun : MonoBehaviour {



}
