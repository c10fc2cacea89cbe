using System;

/// <summary>
/// Inspector marker: the field must be assigned. No runtime behaviour.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class NotNullAttribute : Attribute
{
}
