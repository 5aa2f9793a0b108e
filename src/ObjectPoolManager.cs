/*
 * Hands out objects built from the prefab list by name and takes them back. Release deactivates an
 * object and queues it under the name it was made with. Acquire reactivates the oldest queued
 * object of that name before it makes a new child of this object. Instance is only set in Awake.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Shared pool of objects made from prefabs by name; a released object is handed out again
/// before a new one is made.
/// </summary>
public class ObjectPoolManager : MonoBehaviour
{
    public static ObjectPoolManager Instance;

    public List<GameObject> prefabs;

    private Dictionary<string, Queue<GameObject>> released = new Dictionary<string, Queue<GameObject>>();
    private Dictionary<GameObject, string> prefabNames = new Dictionary<GameObject, string>();

    void Awake()
    {
        Instance = this;
    }

    public GameObject Acquire(string prefabName)
    {
        Queue<GameObject> free;
        if (released.TryGetValue(prefabName, out free) && free.Count > 0)
        {
            GameObject reused = free.Dequeue();
            reused.SetActive(true);
            return reused;
        }

        // First throws InvalidOperationException when no prefab in the list has that name.
        GameObject created = Instantiate(prefabs.First(p => p.name == prefabName), transform);
        prefabNames[created] = prefabName;
        return created;
    }

    public void Release(GameObject go)
    {
        go.SetActive(false);
        // Only objects made by Acquire are in this map; releasing any other throws
        // KeyNotFoundException after it has been deactivated.
        string prefabName = prefabNames[go];
        if (!released.ContainsKey(prefabName))
        {
            released[prefabName] = new Queue<GameObject>();
        }
        released[prefabName].Enqueue(go);
    }
}
