/*
 * A serializable inclusive integer range. Value draws a new random number on every read, while
 * StaticValue draws once and keeps the result until UpdateStaticValue draws again.
 */
using System;
using UnityEngine;

[Serializable]
public class MKRangeIntValue
{
	public int Min;
	public int Max;

	/// <summary>
	/// Unity's int Random.Range excludes its upper bound, so Max + 1 makes Max reachable. For
	/// example, Min 2 and Max 4 yield 2, 3 or 4.
	/// </summary>
	public int Value => UnityEngine.Random.Range(Min, Max + 1);

	public int StaticValue
	{
		get
		{
			if (!m_IsStaticValue)
			{
				m_IsStaticValue = true;
				m_StaticValue = Value;
			}

			return m_StaticValue;
		}
	}

	private int m_StaticValue;
	private bool m_IsStaticValue;

	public MKRangeIntValue()
	{
		m_IsStaticValue = false;
	}

	public MKRangeIntValue(int i_Min, int i_Max) : this()
	{
		Min = i_Min;
		Max = i_Max;
	}

	public MKRangeIntValue(int i_Value) : this(i_Value, i_Value)
	{
	}

	public int UpdateStaticValue()
	{
		m_IsStaticValue = false;
		return StaticValue;
	}

	public override string ToString()
	{
		return string.Format("MKRangeIntValue min = {0} max = {1}", Min, Max);
	}
}
