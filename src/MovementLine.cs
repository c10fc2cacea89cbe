/*
 * Records the head's position into a PathData on every SnakeUpdated, seeded with a point 20 units
 * behind the start. GetPoint reads the point that far back along the recorded path, whatever the
 * ball index.
 */
using UnityEngine;

public class MovementLine : MovementBase
{
	private PathData m_PathData;

	public MovementLine(Snake i_Snake) : base(i_Snake)
	{
		m_PathData = new PathData();
		m_PathData.AddFirstPoint(new Vector3(m_Snake.transform.position.x, m_Snake.transform.position.y, m_Snake.transform.position.z - 20));
		m_PathData.AddPoint(m_Snake.transform.position);
	}

	public override MovementType TypeMovement
	{
		get
		{
			return MovementType.Line;
		}
	}

	public override void SnakeUpdated()
	{
		base.SnakeUpdated();

		m_PathData.AddPoint(m_Snake.transform.position);
	}

	public override void BallUpdate()
	{
		base.BallUpdate();


	}

	public override Vector3 GetPoint(int i_Index, float i_Distance)
	{
		return m_PathData.GetPointBack(i_Distance);
	}
}
