using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses instances per prefab. GetObjectForType hands back an inactive object, so the caller
/// places it before SetActive(true) runs its OnEnable; PoolObject deactivates it and parks it under
/// the pool until it is asked for again.
/// </summary>
public class MKObjectPool : MKSingletonMB<MKObjectPool>
{
	/// <summary>
	/// Free objects per prefab instance id.
	/// </summary>
	private Dictionary<int, List<GameObject>> m_FreeObjects = new Dictionary<int, List<GameObject>>();

	/// <summary>
	/// Prefab instance id of every object this pool has made.
	/// </summary>
	private Dictionary<int, int> m_PrefabIds = new Dictionary<int, int>();

	/// <summary>
	/// Takes a free instance of the prefab, skipping ones destroyed meanwhile, or makes a new one
	/// under i_Parent.
	/// </summary>
	public GameObject GetObjectForType(GameObject i_Prefab, Transform i_Parent = null)
	{
		List<GameObject> freeObjects;
		if (m_FreeObjects.TryGetValue(i_Prefab.GetInstanceID(), out freeObjects))
		{
			while (freeObjects.Count > 0)
			{
				GameObject l_Object = freeObjects[freeObjects.Count - 1];
				freeObjects.RemoveAt(freeObjects.Count - 1);
				if (l_Object != null)
				{
					l_Object.transform.parent = i_Parent;
					return l_Object;
				}
			}
		}

		GameObject l_NewObject = Instantiate(i_Prefab, i_Parent);
		l_NewObject.SetActive(false);
		m_PrefabIds[l_NewObject.GetInstanceID()] = i_Prefab.GetInstanceID();

		return l_NewObject;
	}

	/// <summary>
	/// Objects the pool did not make are only deactivated. Pooling a free object again does
	/// nothing.
	/// </summary>
	public void PoolObject(GameObject i_Object)
	{
		i_Object.SetActive(false);

		int l_PrefabId;
		if (!m_PrefabIds.TryGetValue(i_Object.GetInstanceID(), out l_PrefabId))
		{
			return;
		}

		List<GameObject> freeObjects;
		if (!m_FreeObjects.TryGetValue(l_PrefabId, out freeObjects))
		{
			freeObjects = new List<GameObject>();
			m_FreeObjects.Add(l_PrefabId, freeObjects);
		}

		if (!freeObjects.Contains(i_Object))
		{
			// Parked under the pool, so clearing the spawner's children does not destroy it.
			i_Object.transform.parent = transform;
			freeObjects.Add(i_Object);
		}
	}
}
