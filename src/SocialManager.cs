/*
 * Subclasses SocialManagerBase without adding any member.
 */
using LorvaTor;
using UnityEngine;

public class SocialManager : SocialManagerBase
{
}
