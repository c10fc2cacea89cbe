/*
 * Subclasses PoolManagerBase without adding any member.
 */
using LorvaTor;
using UnityEngine;

public class PoolManager : PoolManagerBase
{
}
