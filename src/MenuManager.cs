/*
 * Subclasses MenuManagerBase without adding any member.
 */
using LorvaTor;
using UnityEngine;

public class MenuManager : MenuManagerBase
{}
