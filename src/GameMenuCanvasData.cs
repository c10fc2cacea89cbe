/*
 * Holds the coin GUI transform; not marked serializable, so Unity won't serialize it.
 */
using UnityEngine;

public class GameMenuCanvasData 
{
    #region Public Variables
    public Transform CoinGui;
    #endregion Public Variables
}
