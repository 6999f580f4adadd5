using UnityEngine;

/// <summary>
/// How far a shot of this weapon is heard by cops and by gang members.
/// </summary>
public class WeaponDefinition : ScriptableObject
{
    public float AlertRadiusWhenShot_Cop;
    public float AlertRadiusWhenShot_GangMember;
}
