/*
 * Keyed pools of copies of a Resources prefab. RegisterObj makes the copies inactive, GetObj hands
 * out one that is not in use (or null when all are), and MBehaviour.Release gives it back.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool
{
	private static ObjectPool _instance;
	public static ObjectPool instance
	{
		get
		{
			if (_instance == null)
				_instance = new ObjectPool();
			return _instance;
		}
	}

	private Dictionary<string, MBehaviour[]> pools = new Dictionary<string, MBehaviour[]>();
	private Dictionary<string, bool[]> taken = new Dictionary<string, bool[]>();

	public void RegisterObj<T>(string name, string folder, int count) where T : MBehaviour
	{
		Object prefab = Resources.Load(folder + name);
		MBehaviour[] objs = new MBehaviour[count];
		for (int i = 0; i < count; i++)
		{
			GameObject go = (GameObject)Object.Instantiate(prefab);
			go.SetActive(false);
			objs[i] = go.GetComponent<T>();
			objs[i].poolName = name;
			objs[i].poolIdx = i;
		}
		pools[name] = objs;
		taken[name] = new bool[count];
	}

	public T GetObj<T>(string name) where T : MBehaviour
	{
		bool[] used = taken[name];
		for (int i = 0; i < used.Length; i++)
		{
			if (!used[i])
			{
				used[i] = true;
				return (T)pools[name][i];
			}
		}
		return null;
	}

	public object[] GetList(string name)
	{
		return pools[name];
	}

	public void Release(string poolName, int poolIdx)
	{
		bool[] used;
		if (taken.TryGetValue(poolName, out used) && poolIdx < used.Length)
			used[poolIdx] = false;
	}
}
