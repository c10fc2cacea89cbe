/*
 * Declares an empty serializable class with no fields or methods.
 */
using LorvaTor;
using Sirenix.OdinInspector;
using UnityEngine;

using System;

[System.Serializable]
public class ManagersLocal
{}
