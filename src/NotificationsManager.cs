/*
 * Subclasses NotificationsManagerBase; its app-launch override only calls the base.
 */
using LorvaTor;
using UnityEngine;

public class NotificationsManager : NotificationsManagerBase
{
    public override void OnInit_AppLaunch()
	{
		base.OnInit_AppLaunch();
	}
}
