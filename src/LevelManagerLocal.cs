/*
 * Declares a GlobalConfig asset under Resources/LocalManagers that holds a read-only score,
 * ordered first in the inspector by its -10 property order, and the list of level components.
 */
using LorvaTor;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "LocalManagers/LevelManagerLocal")]
[GlobalConfig("Resources/LocalManagers", UseAsset = true)]
[HideMonoScript][HideReferenceObjectPicker]
public class LevelManagerLocal : GlobalConfig<LevelManagerLocal>
{
	[PropertyOrder(-10)][ReadOnly]
	public float Score = 0.0f;

	[Header("Levels")]
    public List<Level> Levels = new List<Level>(); 
}
