/*
 * Holds one shared static integer used as a tween identifier.
 */
using UnityEngine;

public  class DOTweenIDs
{
    public static readonly int DummyID = 10;
}
