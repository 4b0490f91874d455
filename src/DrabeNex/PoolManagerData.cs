/*
 * Defines the serializable settings for one object pool, and a component that tags an object with
 * its pool name and a pooled flag.
 */
using System;
using UnityEngine;

namespace DrabeNex
{
    [System.Serializable]
    public class PoolInfo
    {
        public string poolName;
        public GameObject prefab;
        public int poolSize;
        public bool fixedSize;
    }

    public class PoolObject : MonoBehaviour
    {
        public string poolName;
        public bool isPooled;
    }
}
