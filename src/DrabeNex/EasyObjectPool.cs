using System.Collections.Generic;
using UnityEngine;

namespace DrabeNex
{
    /// <summary>
    /// One named pool: a stack of inactive instances of a prefab.
    /// </summary>
    class Pool
    {
        private Stack<PoolObject> availableObjStack = new Stack<PoolObject>();

        private string poolName;
        private GameObject poolObjectPrefab;
        private int poolSize;
        private bool fixedSize;

        public Pool(string poolName, GameObject poolObjectPrefab, int initialCount, bool fixedSize)
        {
            this.poolName = poolName;
            this.poolObjectPrefab = poolObjectPrefab;
            this.poolSize = initialCount;
            this.fixedSize = fixedSize;
            for (int i = 0; i < initialCount; i++)
            {
                AddObjectToPool(NewObjectInstance());
            }
        }

        private void AddObjectToPool(PoolObject po)
        {
            po.gameObject.SetActive(false);
            availableObjStack.Push(po);
            po.isPooled = true;
        }

        private PoolObject NewObjectInstance()
        {
            GameObject go = Object.Instantiate(poolObjectPrefab);
            PoolObject po = go.GetComponent<PoolObject>();
            if (po == null)
            {
                po = go.AddComponent<PoolObject>();
            }
            po.poolName = poolName;
            return po;
        }

        /// <summary>
        /// An empty pool grows by one unless it is fixed size, in which case null is returned.
        /// </summary>
        public GameObject NextAvailableObject(Vector3 position, Quaternion rotation)
        {
            PoolObject po = null;
            if (availableObjStack.Count > 0)
            {
                po = availableObjStack.Pop();
            }
            else if (!fixedSize)
            {
                poolSize++;
                Debug.Log("Growing pool " + poolName + ". New size: " + poolSize);
                po = NewObjectInstance();
            }
            else
            {
                Debug.LogWarning("No object available and cannot grow pool: " + poolName);
            }

            GameObject result = null;
            if (po != null)
            {
                po.isPooled = false;
                result = po.gameObject;
                result.transform.position = position;
                result.transform.rotation = rotation;
                result.SetActive(true);
            }
            return result;
        }

        public void ReturnObjectToPool(PoolObject po)
        {
            if (po.isPooled)
            {
                Debug.LogWarning(po.gameObject.name + " is already in pool " + poolName);
            }
            else
            {
                AddObjectToPool(po);
            }
        }
    }

    /// <summary>
    /// Scene singleton holding the named pools listed in poolInfo. Pools are built in Awake, so
    /// other objects can take from them from Start on.
    /// </summary>
    public class EasyObjectPool : MonoBehaviour
    {
        public static EasyObjectPool instance;

        [Header("Editing Pool Info value at runtime has no effect")]
        public PoolInfo[] poolInfo;

        private Dictionary<string, Pool> poolDictionary = new Dictionary<string, Pool>();

        private void Awake()
        {
            instance = this;
            CreatePools();
        }

        private void CreatePools()
        {
            foreach (PoolInfo currentPoolInfo in poolInfo)
            {
                if (poolDictionary.ContainsKey(currentPoolInfo.poolName))
                {
                    Debug.LogError("Pool name " + currentPoolInfo.poolName + " is used more than once");
                    continue;
                }
                Pool pool = new Pool(currentPoolInfo.poolName, currentPoolInfo.prefab,
                    currentPoolInfo.poolSize, currentPoolInfo.fixedSize);
                poolDictionary[currentPoolInfo.poolName] = pool;
            }
        }

        /// <summary>
        /// Returns an object of the named pool, activated at the given position and rotation, or
        /// null when a fixed-size pool is empty or the name is unknown.
        /// </summary>
        public GameObject GetObjectFromPool(string poolName, Vector3 position, Quaternion rotation)
        {
            GameObject result = null;
            Pool pool;
            if (poolDictionary.TryGetValue(poolName, out pool))
            {
                result = pool.NextAvailableObject(position, rotation);
            }
            else
            {
                Debug.LogError("Invalid pool name specified: " + poolName);
            }
            return result;
        }

        /// <summary>
        /// Deactivates the object and puts it back in the pool it came from.
        /// </summary>
        public void ReturnObjectToPool(GameObject go)
        {
            PoolObject po = go.GetComponent<PoolObject>();
            Pool pool;
            if (po == null)
            {
                Debug.LogWarning("Specified object is not a pooled instance: " + go.name);
            }
            else if (poolDictionary.TryGetValue(po.poolName, out pool))
            {
                pool.ReturnObjectToPool(po);
            }
            else
            {
                Debug.LogWarning("No pool available with name: " + po.poolName);
            }
        }
    }
}
