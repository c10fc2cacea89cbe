/*
 * Shows and hides the HUD by toggling the active flag of the HUDParent object held in HUDRefs.
 * Every lifecycle handler is an empty virtual hook for subclasses.
 */
using UnityEngine;
using Sirenix.OdinInspector;


namespace LorvaTor{
public class HUDManagerBase : LifeCycleAttacher, ICoreLoopEvents, IInitializationEvents, IUpdateEvents, IFixedUpdateEvents
{


	[ReadOnly]
	public HUDRefs HUDRefs;

    protected override int GetExecutionOrder()
	{
		return -2000;
	}

	/// <summary>
	/// HUDRefs must be assigned before Show or Hide, since both dereference it.
	/// </summary>
	public virtual void Show()
	{
        HUDRefs.HUDParent.gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
        HUDRefs.HUDParent.gameObject.SetActive(false);
    }

	public virtual void OnInit_AppLaunch()
	{
	}

	public virtual void OnInit_Init()
	{
	}

	public virtual void OnCoreLoop_Awake()
	{
	}

	public virtual void OnCoreLoop_Start()
	{
	}

	public virtual void OnUpdate_Update()
	{
	}

	public virtual void OnFixedUpdate_Update()
	{
	}

	public virtual void OnCoreLoop_End()
	{
	}

	public virtual void OnCoreLoop_Reset()
	{
	}
}
}
