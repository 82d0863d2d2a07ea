using UnityEngine;

/// <summary>
/// A spot on the belt; the spawner's first holder is where items come on.
/// </summary>
public class itemHolder : MonoBehaviour
{
	int index;
	ItemSpawner spawner;

	public void Init(int index, ItemSpawner spawner)
	{
		this.index = index;
		this.spawner = spawner;
	}
	public void LateStart()
	{

	}
	public void update()
	{

	}
}
