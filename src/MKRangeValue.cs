/*
 * Serializable min/max pair whose Value draws a new random float between the bounds on every read.
 * Clone copies both bounds.
 */
using System;
using UnityEngine;

[Serializable]
public class MKRangeValue
{
	public float Min;
	public float Max;

	/// <summary>
	/// Random.Range on floats includes both bounds.
	/// </summary>
	public float Value => UnityEngine.Random.Range(Min, Max);

	public MKRangeValue()
	{
	}

	public MKRangeValue(float i_Min, float i_Max)
	{
		Min = i_Min;
		Max = i_Max;
	}

	public MKRangeValue Clone()
	{
		return new MKRangeValue(Min, Max);
	}

	public override string ToString()
	{
		return string.Format("MKRangeValue min = {0} max = {1}", Min, Max);
	}
}
