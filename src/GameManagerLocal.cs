/*
 * Declares a GlobalConfig asset kept under Resources/LocalManagers, with two inspector-editable
 * values that default to 3 and true.
 */
using LorvaTor;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using UnityEngine;

[CreateAssetMenu(menuName = "LocalManagers/GameManagerLocal")]
[GlobalConfig("Resources/LocalManagers", UseAsset = true)]
[HideMonoScript][HideReferenceObjectPicker]
public class GameManagerLocal : GlobalConfig<GameManagerLocal>
{
	public int Test1 = 3;
	public bool Test2 = true;
}
