/*
 * Keeps a list of reusable objects, made at Init and all deactivated. A caller gets the first
 * inactive object and is responsible for activating it.
 */
using UnityEngine;
using System.Collections.Generic;
public class ObjectPooler : MonoBehaviour
{
	public static ObjectPooler current;
	public GameObject pooledObject;
	public List<GameObject> pooledObjects;

	public int pooledAmount = 20;
	public bool willGrow = true;

	void Awake()
	{
		// Set in Awake so that current exists before GameManager.Start calls Init.
		current = this;
	}

	public void Init()
	{
		pooledObjects = new List<GameObject> ();
		for (int i = 0; i < pooledAmount; i++) 
		{
			GameObject obj = Instantiate(pooledObject);
			obj.SetActive (false);
			pooledObjects.Add (obj); 
		}
	}

	public GameObject getPooledObject()
	{
		for (int i = 0; i < pooledObjects.Count; i++) 
		{
			// The returned object is still inactive, so a second call before activation returns
			// the same object.
			if (!pooledObjects [i].activeInHierarchy) 
			{
				return pooledObjects [i];
			}
		}
		// When every object is in use, the pool grows by one if willGrow is set and otherwise
		// returns null.
		if (willGrow) 
		{
			GameObject obj = Instantiate (pooledObject);
			pooledObjects.Add (obj);
			return obj;
		} 
		return null;
	}
		

	public void setPooledObject(GameObject obj, GameObject obj2)
	{
		obj = obj2;
	}

}
