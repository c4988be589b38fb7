/*
 * Declares attribute types that only carry data for code that reads them by reflection or through
 * Unity's property drawer system; none of them acts on its own. CustomAttributes itself has only
 * an empty constructor.
 */
using System;
using UnityEngine;

/// <summary>
/// Custom attributes
/// </summary>
public class CustomAttributes
{
    public CustomAttributes()
    { }
}

[AttributeUsage(
    AttributeTargets.Enum |
    AttributeTargets.Field)]
public class PopupFromTextAsset : System.Attribute
{
    /// <summary>
    /// The name given at declaration; getFieldName is the only way to read it.
    /// </summary>
    string fieldName;

    public PopupFromTextAsset(string fieldName)
    {
        this.fieldName = fieldName;
    }

    public string getFieldName()
    {
        return fieldName;
    }
}

/// <summary>
/// A simple marker attribure that you can access via the getter interface
/// </summary>
public class IsID : System.Attribute
{
    public IsID()
    {
    }
}

public class IdFromTextAssetAttribute : PropertyAttribute
{
    /// <summary>
    /// PropertyAttribute is the Unity base type that a property drawer is matched against, so
    /// drawer code can read source.
    /// </summary>
    public string source;

    public IdFromTextAssetAttribute(string source)
    {
        this.source = source;
    }
}
