/*
 * Subclasses SoundManagerBase without adding any member.
 */
using LorvaTor;
using UnityEngine;

public class SoundManager : SoundManagerBase
{
}
