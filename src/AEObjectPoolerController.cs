/*
 * Keeps pools of inactive prefab copies, made in Start, and hands them out by tag. A pool can grow
 * when every copy of a tag is in use. Awake publishes sharedInstance, and the list only exists
 * after Start, so GetPooledObject must not be called before then.
 */
#pragma warning disable

using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ObjectPoolItem {
	public string nameCtn;
    public GameObject objectToPool;
    public int pooledAmount = 10;
    public bool willGrow;
    public bool shouldResetParent = true;
}

public class AEObjectPoolerController : MonoBehaviour {
    public static AEObjectPoolerController sharedInstance;

    [SerializeField] public List<ObjectPoolItem> itemsToPool;

    private List<GameObject> pooledObjects;
    private GameObject container;

    void Awake() {
        sharedInstance = this;
    }

    void Start() {
        pooledObjects = new List<GameObject>();
        container = new GameObject("ObjectPoolItems");

        foreach (ObjectPoolItem item in itemsToPool) {
            for (int i = 0; i < item.pooledAmount; i++) {
                pooledObjects.Add(InstantiatePObj(item));
            }
        }
    }

    private GameObject InstantiatePObj(ObjectPoolItem item) {
        GameObject obj = Instantiate(item.objectToPool);
        obj.SetActive(false);
        obj.transform.parent = container.transform;

        // Every pooled prefab must carry AEPooledObject. The copy gets told its home parent and
        // its reset flag.
        AEPooledObject pooledObject = obj.GetComponent<AEPooledObject>();
        pooledObject.ShouldResetParent = item.shouldResetParent;
        pooledObject.Parent = container.transform;

        return obj;
    }

    public GameObject GetPooledObject(string tag) {
        for (int i = 0; i < pooledObjects.Count; i++) {
            // Returns the first inactive copy with the tag, in creation order.
            if (!pooledObjects[i].activeInHierarchy && pooledObjects[i].CompareTag(tag)) {
                return pooledObjects[i];
            }
        }

        // With no free copy, the first entry whose prefab has the tag and may grow gets one more
        // copy. Otherwise the method returns null.
        foreach (ObjectPoolItem item in itemsToPool) {
            if (item.objectToPool.CompareTag(tag)) {
                if (item.willGrow) {
                    GameObject obj = InstantiatePObj(item);
                    pooledObjects.Add(obj);

                    return obj;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Only moves copies back under the pool. It does not deactivate them.
    /// </summary>
    public void Reset() {
        foreach (GameObject pooledObject in pooledObjects) {
            AEPooledObject aePooledObject = pooledObject.GetComponent<AEPooledObject>();

            if (aePooledObject.ShouldResetParent) {
                pooledObject.transform.parent = container.transform;
            }
        }
    }
}
