/*
 * Keeps a fixed set of prefab copies and hands them out in a ring, moving each between two child
 * containers instead of creating or destroying objects. Anything under the inactive container is
 * hidden because that container is itself deactivated. Initialize fills the pool; until then
 * InstantiatePool returns null. After as many calls as there are objects, the ring wraps and
 * reuses the first object it handed out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PoolSpawnManager : JalnovexBehavior
{
	public GameObject mainPrefab;
	public List<GameObject> poolList;
	public bool isInitialized;

	int currentIndex;
	Dictionary<int, Coroutine> pullBacks = new Dictionary<int, Coroutine>();

	GameObject activeGroup;
	GameObject inactiveGroup;

	void Awake()
	{
		activeGroup = new GameObject("Active Group");
		activeGroup.transform.parent = this.transform;

		inactiveGroup = new GameObject("Inactive Group");
		inactiveGroup.transform.parent = this.transform;
		// Deactivating the container hides every child, and that is how DestroyPool hides objects.
		inactiveGroup.SetActive(false);
	}

	void Start ()
	{
		// A pool filled and flagged in the editor is moved into the hidden container on start.
		if(isInitialized)
		{
			ResetPool();
		}
	}

	public void Initialize (int count) 
	{
		CleanPool();

		for (int i = 0; i < count; i++) 
		{
			poolList.Add(Instantiate(mainPrefab));
		}

		ResetPool();

		isInitialized = true;
	}

	public void CleanPool()
	{
		if(poolList.Count > 0)
		{
			for (int i = 0; i < poolList.Count; i++)
			{
				Destroy(poolList[i]);
			}
		}

		poolList.Clear();

		isInitialized = false;
	}

	public void ResetPool()
	{
		// The next InstantiatePool will use index 1, and every object goes back to the hidden
		// container.
		currentIndex = 0;

		for (int i = 0; i < poolList.Count; i++)
		{
			poolList[i].transform.parent = inactiveGroup.transform;
		}
	}
	
	public GameObject InstantiatePool(Vector3 position, Quaternion rotation, Transform parent, float destroySecond = 0)
	{
		if(!isInitialized)
		{
			return null;
		}

		// Advances before use: with 3 objects, calls after a reset return indices 1, 2, 0, 1 and
		// so on.
		currentIndex = Repeat(currentIndex + 1);

		Coroutine pending;
		if(pullBacks.TryGetValue(currentIndex, out pending))
		{
			StopCoroutine(pending);
		}

		poolList[currentIndex].SetActive(true);
		poolList[currentIndex].transform.parent = activeGroup.transform;
		
		// Position and rotation are set relative to the active container, and scale is reset to
		// one.
		poolList[currentIndex].transform.localPosition = position;
		poolList[currentIndex].transform.localRotation = rotation;
		poolList[currentIndex].transform.localScale = Vector3.one;

		// A positive destroySecond hides the object again after that many seconds; zero or less
		// leaves it out until DestroyPool.
		if(destroySecond > 0)
		{
			pullBacks[currentIndex] = StartCoroutine(PullBack(currentIndex, destroySecond));
		}

		return poolList[currentIndex];
	}

	public void DestroyPool(int index)
	{
		// Only reparents: the object's own active flag stays on, but it is hidden with the
		// container.
		poolList [index].transform.parent = inactiveGroup.transform;
	}

	public void DestroyPool(GameObject obj)
	{
		obj.transform.parent = inactiveGroup.transform;
	}

	IEnumerator PullBack(int index, float second)
	{
		yield return new WaitForSeconds(second);

		DestroyPool (index);
	}

	/// <summary>
	/// Wraps a value into 0..Count-1: with 3 objects, 3 becomes 0 and -1 becomes 2.
	/// </summary>
	int Repeat(int value)
	{
		while (value < 0) 
		{
			value = poolList.Count + value;
		}

		while (value > poolList.Count-1) 
		{
			value -= poolList.Count;
		}

		return value;
	}
}
