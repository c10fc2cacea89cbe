/*
 * Serializable fade settings: a time, a target alpha and a color.
 */
using UnityEngine;

[System.Serializable]
public class FadeData
{
    #region Public Variables
    public float Time;

    public float Alpha;
    public Color Color;
    #endregion Public Variables
}
