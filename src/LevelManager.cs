/*
 * Subclasses LevelManagerBase; its game-start override only calls the base.
 */
using LorvaTor;
using UnityEngine;

public class LevelManager : LevelManagerBase
{
    public override void OnGame_Start()
    {
        base.OnGame_Start();
    }
}
