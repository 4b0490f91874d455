using System.Collections.Generic;
using UnityEngine;

namespace DrabeNex
{
    /// <summary>
    /// Scene singleton holding the pools of allPoolInfo: in Awake each gets poolSize inactive
    /// copies of its prefab.
    /// </summary>
    public class EasyObjectPool : MonoBehaviour
    {
        public static EasyObjectPool instance;

        public PoolInfo[] allPoolInfo;

        List<PoolObject> allPoolObjects = new List<PoolObject>();

        private void Awake()
        {
            instance = this;
            foreach (PoolInfo info in allPoolInfo)
            {
                for (int i = 0; i < info.poolSize; i++)
                {
                    ReturnObjectToPool(CreatePoolObject(info).gameObject);
                }
            }
        }

        PoolObject CreatePoolObject(PoolInfo info)
        {
            PoolObject poolObject = Instantiate(info.prefab).AddComponent<PoolObject>();
            poolObject.poolName = info.poolName;
            allPoolObjects.Add(poolObject);
            return poolObject;
        }

        /// <summary>
        /// Takes a pooled object of that name, placed and activated. When all are out, a new one is
        /// made, unless the pool is fixed size (or unknown): then null.
        /// </summary>
        public GameObject GetObjectFromPool(string poolName, Vector3 position, Quaternion rotation)
        {
            PoolObject poolObject = allPoolObjects.Find(p => p.isPooled && p.poolName == poolName);
            if (poolObject == null)
            {
                PoolInfo info = System.Array.Find(allPoolInfo, p => p.poolName == poolName);
                if (info == null || info.fixedSize)
                {
                    return null;
                }
                poolObject = CreatePoolObject(info);
            }
            poolObject.isPooled = false;
            poolObject.transform.position = position;
            poolObject.transform.rotation = rotation;
            poolObject.gameObject.SetActive(true);
            return poolObject.gameObject;
        }

        public void ReturnObjectToPool(GameObject go)
        {
            go.GetComponent<PoolObject>().isPooled = true;
            go.SetActive(false);
        }
    }
}
