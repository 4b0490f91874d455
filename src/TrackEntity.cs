/*
 * One mission row: its MissionInfo, its text and star image, and isDone, which TrackerManager sets
 * as progress changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrackEntity : MonoBehaviour
{
    public MissionInfo missionInfo;
    public Text trackTxt;
    
    public Image starImg;
    public bool isDone = false;
}
