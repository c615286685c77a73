// Plain stand-in for the ObjectPool library (pooled Spawn / Recycle of prefabs), written for this project from its callers.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPool
{
	// Inactive copies waiting in each prefab's pool, and the prefab each copy belongs to.
	static readonly Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>(ReferenceEqualityComparer.Instance);
	static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>(ReferenceEqualityComparer.Instance);

	static ObjectPool()
	{
		Host.Resetting += () => {
			pools.Clear();
			prefabOf.Clear();
		};
	}

	public static void CreatePool<T>(T prefab, int size) where T : Component
	{
		GameObject key = prefab.gameObject;
		if (pools.ContainsKey(key)) return;
		List<GameObject> pool = new List<GameObject>();
		pools[key] = pool;
		for (int i = 0; i < size; i++)
		{
			GameObject copy = (GameObject)UnityEngine.Object.Instantiate(key);
			copy.SetActive(false);
			prefabOf[copy] = key;
			pool.Add(copy);
		}
	}

	public static T Spawn<T>(T prefab, Vector3 position) where T : Component
	{
		return Spawn(prefab, position, prefab.transform.rotation);
	}

	public static T Spawn<T>(T prefab, Vector3 position, Quaternion rotation) where T : Component
	{
		GameObject key = prefab.gameObject;
		List<GameObject> pool;
		if (!pools.TryGetValue(key, out pool))
		{
			pool = new List<GameObject>();
			pools[key] = pool;
		}
		GameObject obj = null;
		while (pool.Count > 0 && obj == null)
		{
			obj = pool[pool.Count - 1];
			pool.RemoveAt(pool.Count - 1);
		}
		if (obj == null)
		{
			obj = (GameObject)UnityEngine.Object.Instantiate(key, position, rotation);
			prefabOf[obj] = key;
		}
		Transform tr = obj.transform;
		tr.parent = null;
		tr.position = position;
		tr.rotation = rotation;
		obj.SetActive(true);
		return obj.GetComponent<T>();
	}

	public static void Recycle<T>(T obj) where T : Component
	{
		GameObject go = obj.gameObject;
		GameObject key;
		if (!prefabOf.TryGetValue(go, out key))
		{
			UnityEngine.Object.Destroy(go);
			return;
		}
		List<GameObject> pool = pools[key];
		if (pool.Contains(go)) return;
		go.SetActive(false);
		pool.Add(go);
	}
}

public static class ObjectPoolExtensions
{
	public static void CreatePool<T>(this T prefab, int size = 0) where T : Component
	{
		ObjectPool.CreatePool(prefab, size);
	}

	public static T Spawn<T>(this T prefab, Vector3 position) where T : Component
	{
		return ObjectPool.Spawn(prefab, position);
	}

	public static T Spawn<T>(this T prefab, Vector3 position, Quaternion rotation) where T : Component
	{
		return ObjectPool.Spawn(prefab, position, rotation);
	}

	public static void Recycle<T>(this T obj) where T : Component
	{
		ObjectPool.Recycle(obj);
	}
}
