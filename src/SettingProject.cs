using UnityEngine;

/// <summary>
/// Project settings asset that SettingProjectGo holds.
/// </summary>
public class SettingProject : ScriptableObject
{
}
