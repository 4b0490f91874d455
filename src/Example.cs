/*
 * Takes objects from the named pool into a local list, and later returns all of them to the pool
 * in one call, emptying the list.
 */
using UnityEngine;
using System.Collections.Generic;
using DrabeNex;

public class Example : MonoBehaviour
{
    public string poolName;

    private List<GameObject> goList = new List<GameObject>();

    public void CreateFromPoolAction()
    {
        GameObject go = EasyObjectPool.instance.GetObjectFromPool(poolName, Vector3.zero, Quaternion.identity);
        // A null or destroyed result is not tracked, so it is never handed back.
        if (go)
        {
            goList.Add(go);
        }
    }

    public void ReturnToPoolAction()
    {
        foreach (GameObject go in goList)
        {
            EasyObjectPool.instance.ReturnObjectToPool(go);
        }

        goList.Clear();
    }
}
