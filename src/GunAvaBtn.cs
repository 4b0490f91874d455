/*
 * An empty component; adding it to an object changes nothing.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


    public class GunAvaBtn : MonoBehaviour
    {
    }
