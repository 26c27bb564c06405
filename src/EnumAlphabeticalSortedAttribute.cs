/*
 * A field attribute that carries an enum Type and a flag for showing a delimiter; a property
 * drawer reads these values, and the attribute does nothing by itself.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
public sealed class EnumAlphabeticalSortedAttribute : PropertyAttribute
{
    public Type Type;
    public bool ShowDelimitter = true;

    public EnumAlphabeticalSortedAttribute(Type enumType, bool showDelimitter = true)
    {
        ShowDelimitter = showDelimitter;
        Type = enumType;
    }
}
