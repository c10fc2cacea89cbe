/*
 * Subclasses InputManagerBase without adding any member.
 */
using LorvaTor;
using UnityEngine;

public class InputManager : InputManagerBase
{
}
