using LorvaTor;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Empty concrete social manager.
/// </summary>
public class SocialManager : SocialManagerBase
{
}
