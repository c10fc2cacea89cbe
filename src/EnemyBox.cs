/*
 * A brick that takes the scheme's brick color on Init. When hit, it plays a sound, spawns a pooled
 * particle tinted the same color and returns itself to the pool.
 */
using UnityEngine;

public class EnemyBox : MonoBehaviour
{
	public int GridIndexX => m_GridIndexX;

	public MKRangeValue HealthBallMultiple;
	public MeshColor MeshColor;
	public GameObject DestroyParticlePrefab;

	private int m_GridIndexX;

	public int ColorIndex => -1;

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	public void Init(int i_IndexX)
	{
		m_GridIndexX = i_IndexX;
		MeshColor.SetColor(GameConfiguration.Instance.Color.GetColorScheme().BrickColor);
	}

	public void Hit()
	{
		MKAudioManager.Instance.PlaySound("EnemyDie", GameConfiguration.Instance.AudioData.GetVolume(transform.position));
		var particle = MKObjectPool.Instance.GetObjectForType(DestroyParticlePrefab);
		var particleSystem = particle.GetComponent<ParticleSystem>();
		particle.transform.position = transform.position;
		var particleMain = particleSystem.main;
		particleMain.startColor = GameConfiguration.Instance.Color.GetColorScheme().BrickColor;
		// Position and start color are set before activation, so the particle starts in place and
		// with the right tint.
		particle.SetActive(true);
		// The brick goes back to the pool instead of being destroyed, so Init must run again when
		// it is reused.
		MKObjectPool.Instance.PoolObject(gameObject);
	}
}
