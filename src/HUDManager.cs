/*
 * Subclasses HUDManagerBase; its start override only calls the base.
 */
using LorvaTor;
using UnityEngine;

public class HUDManager : HUDManagerBase
{
	public override void OnCoreLoop_Start()
	{
		base.OnCoreLoop_Start();
	}
}
