/*
 * Empty ScriptableObject subclass that adds no members to Unity's base.
 */
using UnityEngine;

public class CustomScriptableObject : ScriptableObject
{
}
