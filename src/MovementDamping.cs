/*
 * Places each ball the given distance behind the head in z, with its x easing toward the ball in
 * front and clamped to a maximum sideways gap.
 */
using UnityEngine;

public class MovementDamping : MovementBase
{
	private SnakeData.MovementData.DampingData m_Damping;

    public MovementDamping(Snake i_Snake) : base(i_Snake)
	{
		m_Damping = GameConfiguration.Instance.Snake.Movement.Damping;
	}

	public override MovementType TypeMovement
	{
		get
		{
			return MovementType.Damping;
		}
	}

	public override Vector3 GetPoint(int i_Index, float i_Distance)
	{
		Vector3 pos = m_Snake.SnakeBalls[i_Index].transform.position;

		if (i_Index == 0)
			pos.Set(m_Snake.transform.position.x, pos.y, m_Snake.transform.position.z - i_Distance);
		else
		{
			// Lerp factor is Damping times deltaTime, so a product of 1 or more lands exactly on
			// the front ball's x.
			pos.Set(Mathf.Lerp(pos.x, m_Snake.SnakeBalls[i_Index - 1].transform.position.x, m_Damping.Damping * Time.deltaTime), pos.y, m_Snake.transform.position.z - i_Distance);
			// E.g. front ball x 1, this ball x 2.5, MaxXDelta 1 gives x 2.
			if (Mathf.Abs(pos.x - m_Snake.SnakeBalls[i_Index - 1].transform.position.x) > m_Damping.MaxXDelta)
				pos.Set(m_Snake.SnakeBalls[i_Index - 1].transform.position.x + (pos.x - m_Snake.SnakeBalls[i_Index - 1].transform.position.x > 0 ? m_Damping.MaxXDelta : -m_Damping.MaxXDelta), pos.y, pos.z);
		}

		return pos;
	}
}
