/*
 * Holds a star image and a tracking text for one task row; it has no logic.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskDisplay : MonoBehaviour
{
    public Image starImg;
    public Text trackTxt;
}
