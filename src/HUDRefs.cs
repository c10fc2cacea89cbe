/*
 * Publishes this component as HUDManager's shared HUDRefs during the init step, so the HUD parent
 * transform can be reached through it; it runs at execution order -400.
 */
using LorvaTor;
using UnityEngine;

public class HUDRefs : LifeCycleAttacher, IInitializationEvents
{
	public Transform HUDParent;

	protected override int GetExecutionOrder() { return -400; }

	public virtual void OnInit_AppLaunch() { }
	public virtual void OnInit_Init() { HUDManager.HUDRefs = this; }
}
