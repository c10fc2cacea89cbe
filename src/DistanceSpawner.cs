/*
 * Spawns copies of a prefab ahead of a snake along z, placing at most one per Update, each spaced
 * by a range value and scattered randomly in x. Init clears earlier children and pre-spawns up to
 * ten.
 */
using UnityEngine;

public class DistanceSpawner : MonoBehaviour
{
	[System.Serializable]
	public class SnakeSpawnData
	{
		public Transform Snake;

		public float DeltaPositionSpawn;
	}

	public GameObject GameObjectPrefab;

	public float MaxXSpawn;

	public MKRangeValue DeltaSpawnZ;

	public SnakeSpawnData SnakeSpawn;

	private Vector3 m_SpawnPosition;

	private void Start()
	{
		Init();
	}

	public void Init()
	{
		transform.RemoveAllChild();
		m_SpawnPosition = transform.position;
		for (int i = 0; i < 10; i++)
		{
			Update();
		}
	}

	private void Update()
	{
		// Spawning stops once the spawn point is DeltaPositionSpawn ahead of the snake, and
		// resumes as the snake advances.
		if (!(m_SpawnPosition.z >= SnakeSpawn.Snake.position.z + SnakeSpawn.DeltaPositionSpawn))
		{
			m_SpawnPosition.z += DeltaSpawnZ.Value;
			m_SpawnPosition.x = Random.Range(-MaxXSpawn, MaxXSpawn);
			Instantiate(GameObjectPrefab, m_SpawnPosition, Quaternion.identity, transform);
		}
	}
}
