/*
 * Subclasses GameSceneManagerBase with no members, marked with execution order -1.
 */
using UnityEngine;
using LorvaTor;
using UnityEngine.SceneManagement;

[ExecutionOrderAttribute(-1)]
public class GameSceneManager : GameSceneManagerBase
{
}
