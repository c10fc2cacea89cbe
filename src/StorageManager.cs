/*
 * Subclasses StorageManagerBase without adding any member.
 */
using UnityEngine;
using LorvaTor;

public class StorageManager : StorageManagerBase
{}
