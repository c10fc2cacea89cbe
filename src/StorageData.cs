/*
 * A serializable subclass of StorageDataBase that adds no fields.
 */
using LorvaTor;
using Sirenix.Serialization;
using UnityEngine;

[System.Serializable]
public class StorageData : StorageDataBase
{
}
