/*
 * Represents one ball of a snake. It stores its slot in the chain, places itself each frame
 * through the snake's movement object, and scales to the size for its slot. It also reports the
 * head ball's trigger contacts through static events that every snake hears. When a ball ahead is
 * removed, SetIndex eases the slot value so that length and scale change smoothly over the given
 * time.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class SnakeBall : MonoBehaviour
{
	public delegate void SnakeBallFinishListener(SnakeBall i_SnakeBall);

	public delegate void SnakeBallHitListener(SnakeBall i_SnakeBall, Collider i_Collider);

	public delegate void SnakeHitSnakeListener(SnakeBall i_SnakeBallA, SnakeBall i_SnakeBallB);

	/// <summary>
	/// m_IndexInt jumps to the target slot at once and is what the movement receives, while m_Index
	/// eases from the old slot toward it and only selects the ball length. For example, a move from
	/// 3 to 2 over 0.2 s gives 2.5 after 0.1 s.
	/// </summary>
	private class MoveData
	{
		private float m_Index;

		private MovementBase m_Movement;

		private float m_IndexNow;

		private float m_IndexGo;

		private float m_MoveTimeNow;

		private float m_MoveTime;

		private int m_IndexInt;

		public bool IsGo { get; private set; }

		public MoveData(int i_Index, MovementBase i_Movement)
		{
			m_IndexInt = i_Index;
			m_Index = i_Index;
			m_Movement = i_Movement;
			IsGo = false;
		}

		public void Update()
		{
			if (IsGo)
			{
				m_MoveTimeNow += Time.deltaTime;
				// Past the move time the value snaps to the target, so the move ends exactly on
				// the slot.
				if (m_MoveTimeNow > m_MoveTime)
				{
					IsGo = false;
					m_Index = m_IndexGo;
				}
				else
				{
					m_Index = Mathf.Lerp(m_IndexNow, m_IndexGo, m_MoveTimeNow / m_MoveTime);
				}
			}
		}

		public void SetIndex(int i_IndexGo, float i_Time)
		{
			m_IndexInt = i_IndexGo;
			m_IndexNow = m_Index;
			m_IndexGo = i_IndexGo;
			m_MoveTimeNow = 0f;
			IsGo = true;
			m_MoveTime = i_Time;
		}

		public Vector3 GetPoint()
		{
			// At 2.3 this blends slot 2 and slot 3 lengths by 0.3, and at 2.6 by 0.6.
			int slot = Mathf.FloorToInt(m_Index);
			int nextSlot = slot + 1;
			return m_Movement.GetPoint(m_IndexInt, Mathf.Lerp(GameConfiguration.Instance.Snake.BallSize.GetBallLength(slot), GameConfiguration.Instance.Snake.BallSize.GetBallLength(nextSlot), m_Index - slot));
		}
	}

	public GameObject DestroyParticlePrefab;

	public MeshColor MeshColor;

	[HideInInspector]
	public Snake Snake;

	private bool m_IsFirstBall;

	private MeshRenderer m_MeshRenderer;

	private MoveData m_MoveData;

	/// <summary>
	/// True while the slot value is easing; Snake.update holds the head still meanwhile.
	/// </summary>
	public bool IsIndexMove => m_MoveData.IsGo;

	public bool IsFirstBall
	{
		get
		{
			return m_IsFirstBall;
		}
		set
		{
			m_IsFirstBall = value;
		}
	}

	public static event SnakeBallHitListener SnakeBallHitListeners = delegate
	{
	};

	public static event SnakeBallFinishListener SnakeBallFinishListeners = delegate
	{
	};

	public static event SnakeHitSnakeListener SnakeHitSnakeListeners = delegate
	{
	};

	private void Awake()
	{
		m_MeshRenderer = GetComponent<MeshRenderer>();
	}

	private void Start()
	{
	}

	/// <summary>
	/// Snake.RemoveBall calls this for each ball that shifts forward.
	/// </summary>
	public void SetIndex(int i_Index, float i_Time)
	{
		m_MoveData.SetIndex(i_Index, i_Time);
		float scale = GameConfiguration.Instance.Snake.BallSize.GetScale(i_Index);
		// A zero or negative time sets the scale at once; the tween below first kills any earlier
		// tween.
		if (i_Time <= 0f)
		{
			transform.localScale = new Vector3(scale, scale, scale);
		}
		transform.DOKill();
		transform.DOScale(scale, i_Time);
	}

	public void UpdateMove()
	{
		m_MoveData.Update();
		transform.position = m_MoveData.GetPoint();
	}

	public void SetVisable(bool i_Value)
	{
		m_MeshRenderer.enabled = i_Value;
	}

	public void InitIndex(int i_Index, MovementBase i_Movement)
	{
		m_MoveData = new MoveData(i_Index, i_Movement);
		float scale = GameConfiguration.Instance.Snake.BallSize.GetScale(i_Index);
		transform.localScale = new Vector3(scale, scale, scale);
	}

	public void RemoveFromSnake(Color i_Color, bool i_PlaySound = true)
	{
		if (i_PlaySound)
		{
			MKAudioManager.Instance.PlaySound("BallHit", GameConfiguration.Instance.AudioData.GetVolume(transform.position));
		}
		transform.parent = null;
		GameObject particle = MKObjectPool.Instance.GetObjectForType(DestroyParticlePrefab);
		ParticleSystem particleSystem = particle.GetComponent<ParticleSystem>();
		particle.transform.position = transform.position;
		ParticleSystem.MainModule main = particleSystem.main;
		main.startColor = i_Color;
		particle.SetActive(true);
		// Tweens are killed before the object is destroyed, so none keeps driving the destroyed
		// transform.
		transform.DOKill();
		Destroy(gameObject);
	}

	private void OnTriggerEnter(Collider other)
	{
		// Only the head ball reports contacts. Tags are tested in the order enemy, finish, snake,
		// and a snake contact counts only against a ball of another snake.
		if (!IsFirstBall)
		{
			return;
		}
		if (other.CompareTag("Enemy"))
		{
			SnakeBallHitListeners(this, other);
			return;
		}
		if (other.CompareTag("FinishGO"))
		{
			SnakeBallFinishListeners(this);
			return;
		}
		if (other.CompareTag("Snake"))
		{
			SnakeBall otherBall = other.gameObject.GetComponent<SnakeBall>();
			if (otherBall != null && otherBall.Snake != null && Snake != null && otherBall.Snake.gameObject.GetInstanceID() != Snake.gameObject.GetInstanceID())
			{
				SnakeHitSnakeListeners(this, otherBall);
			}
		}
	}
}
