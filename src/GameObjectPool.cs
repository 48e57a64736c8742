/*
 * Keeps per-type queues of inactive GameObject instances so they can be reused instead of
 * instantiated each time. Awake hands each serialized prefab entry to AddPrefab, which records the
 * prefab and has InitPool pre-create its initial count through CreateObject, parking the instances
 * inactive under this object. Take dequeues and activates a pooled instance, falling back to a
 * fresh instance of the registered prefab. Recycle deactivates an instance and enqueues it under
 * the type stored on its PoolObject component, which CreateObject sets.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池管理器
/// </summary>
/// <remarks>
/// 使用此管理器所创建的对象池物体均需要挂载PoolObject组件(使用此管理器创建的对象会自动挂载此组件)
/// </remarks>
public class GameObjectPool : MonoBehaviour
{   
    // 对象池预设类
    [System.Serializable]
    public class PoolObjectPrefab
    {
        [Tooltip("预制类型")]
        public int type;

        [Tooltip("对象池初始数量")]
        public int initCount;

        [Tooltip("预制对象")]
        public GameObject prefab;
    }

    [Tooltip("对象池的预制列表")]
    [SerializeField]
    List<PoolObjectPrefab> prefabList = null;

    // 预制查表
    Dictionary<int, GameObject> allPrefab = new Dictionary<int, GameObject>();

    // 对象池查表
    Dictionary<int, Queue<GameObject>> objectPools = new Dictionary<int, Queue<GameObject>>();

    void Awake()
    {
        if (prefabList != null)
        {
            foreach (PoolObjectPrefab item in prefabList)
            {
                // Entries with no prefab are skipped, so they get no pool.
                if (item.prefab != null)
                {
                    AddPrefab(item.type, item.initCount, item.prefab);
                }                
            }
        }
    }

    /// <summary>
    /// 获取所有预制对象
    /// </summary>
    public List<GameObject> InternalGetPrefabs()
    {
        // Reads the serialized list rather than allPrefab, so types added later through AddPrefab
        // are not included.
        List<GameObject> iPrefabs = new List<GameObject>();
        if (prefabList != null)
        {
            foreach (PoolObjectPrefab item in prefabList)
            {
                if (item.prefab != null)
                {
                    iPrefabs.Add(item.prefab);
                }
            }
        }

        return iPrefabs;
    }
    
    /// <summary>
    /// 将预制添加到对象池管理器以构建一个新的对象池
    /// </summary>
    /// <param name="type">预制类型</param>
    /// <param name="initNum">对象池初始数量</param>
    /// <param name="prefab">预制对象</param>
    public void AddPrefab(int type, int initNum, GameObject prefab)
    {
        // A duplicate type only warns; the new prefab replaces the old one and its queue is
        // rebuilt.
        if (allPrefab.ContainsKey(type))
        {
            Debug.LogWarningFormat("[" + typeof(GameObjectPool) + "] Type {0} of prefab is already existed.", type);
        }

        allPrefab[type] = prefab;

        InitPool(prefab, type, initNum);
    }

    /// <summary>
    /// 获取对象池对象
    /// </summary>
    public GameObject Take(int type = 0)
    {
        GameObject pObject;
        // 如果对象池中有指定预制，则直接返回
        Queue<GameObject> iPool;
        // Example: with initCount 3 and nothing recycled, the first three calls dequeue pooled
        // instances and the fourth instantiates a new one.
        if (objectPools.TryGetValue(type, out iPool) && iPool.Count > 0)
        {
            pObject = iPool.Dequeue();
            pObject.SetActive(true);
            return pObject;
        }

        // 没有对象池就实例化一个
        GameObject iPrefab;
        if (allPrefab.TryGetValue(type, out iPrefab))
        {
            // Instances created here are not parented under the pool until they are recycled.
            pObject = CreateObject(type, iPrefab);
            pObject.SetActive(true);
            return pObject;
        }

        // 为null表示找不到这类对象
        return null;
    }

    /// <summary>
    /// 将对象加入对象池
    /// </summary>
    /// <param name="go">预制对象</param>
    public void Recycle(GameObject go)
    {
        PoolObject iPoolObject = go.GetComponent<PoolObject>();
        // Only objects carrying PoolObject are accepted, because its type selects the queue.
        if (iPoolObject == null)
        {
            Debug.LogWarning("Specified object is not a pooled instance: " + go.name);
            return;
        }

        Queue<GameObject> iPool;
        if (!objectPools.TryGetValue(iPoolObject.type, out iPool))
        {
            iPool = new Queue<GameObject>();
            // 添加一个新的对象池query
            objectPools.Add(iPoolObject.type, iPool);
        }
        
        go.SetActive(false);
        // Passing false keeps the object's local transform values when it moves under the pool
        // object.
        go.transform.SetParent(transform, false);
        iPool.Enqueue(go);
    }

    /// <summary>
    /// 将对象加入对象池
    /// </summary>
    /// <param name="trans">对象挂载</param>
    public void Recycle(Transform trans)
    {
        Recycle(trans.gameObject);
    }

    /// <summary>
    /// 释放所有对象池物体
    /// </summary>
    public void Clear()
    {
        allPrefab.Clear();
        foreach (Queue<GameObject> pool in objectPools.Values)
        {
            pool.Clear();
        }
        objectPools.Clear();
    }

    /// <summary>
    /// 删除特定类型的对象池
    /// </summary>
    public void Remove(int type)
    {
        // With the prefab gone, Take returns null for this type once its queue is also gone.
        allPrefab.Remove(type);

        Queue<GameObject> iPool;
        if (objectPools.TryGetValue(type, out iPool))
        {
            iPool.Clear();
            objectPools.Remove(type);
        }
    }

    /// <summary>
    /// 初始化对象池
    /// </summary>
    void InitPool(GameObject prefab, int type, int num)
    {
        Queue<GameObject> iPool;
        if (!objectPools.TryGetValue(type, out iPool))
        {
            iPool = new Queue<GameObject>();
            objectPools.Add(type, iPool);
        }

        // Re-initialising a type empties its queue before filling it with num new instances; a num
        // of zero or less leaves it empty.
        iPool.Clear();

        for (int i = 0; i < num; ++i)
        {
            GameObject pObject = CreateObject(type, prefab);
            pObject.SetActive(false);
            pObject.transform.SetParent(transform, false);
            iPool.Enqueue(pObject);
        }
    }

    /// <summary>
    /// 创建对象池物体
    /// </summary>
    /// <param name="type">对象池预制类型</param>
    GameObject CreateObject(int type, GameObject prefab)
    {
        GameObject pObject = Object.Instantiate(prefab);
        PoolObject pObjectScript = pObject.GetComponent<PoolObject>();
        if (pObjectScript == null)
        {
            pObjectScript = pObject.AddComponent<PoolObject>();
        }

        // Recycle later uses this type to find the right queue.
        pObjectScript.type = type;
        pObjectScript.label = prefab.name;

        return pObject;
    }
}
