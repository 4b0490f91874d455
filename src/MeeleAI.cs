/*
 * An empty MonoBehaviour; its Start and Update do nothing.
 */
using UnityEngine;
using DG.Tweening;
using Pathfinding;

public class MeeleAI : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {

    }


}
