/*
 * Base movement strategy that keeps the owning snake; its hooks do nothing and GetPoint returns
 * the origin until a subclass overrides them.
 */
using UnityEngine;

public class MovementBase
{
	public enum MovementType
	{
		Damping,
		Line
	}

	protected Snake m_Snake;

	public MovementBase(Snake i_Snake)
	{
		m_Snake = i_Snake;
	}

	public virtual MovementType TypeMovement
	{
		get
		{
			return MovementType.Damping;
		}
	}

	public virtual void SnakeUpdated()
	{
		
	}

	public virtual void BallUpdate()
	{
		
	}

	public virtual Vector3 GetPoint(int i_Index, float i_Distance)
	{
		return Vector3.zero;
	}
}
