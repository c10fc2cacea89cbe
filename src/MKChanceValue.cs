using System;
using UnityEngine;

[Serializable]
public class MKChanceValue
{
	/// <summary>
	/// Probability from 0 (never) to 1 (always).
	/// </summary>
	public float Chance;

	/// <summary>
	/// Rolled on every read: true with probability Chance.
	/// </summary>
	public bool Value => Chance >= 1f || UnityEngine.Random.value < Chance;

	public MKChanceValue()
	{
	}

	public MKChanceValue(float i_Chance)
	{
		Chance = i_Chance;
	}

	public MKChanceValue Clone()
	{
		return new MKChanceValue(Chance);
	}

	public override string ToString()
	{
		return string.Format("MKChanceValue chance = {0}", Chance);
	}
}
