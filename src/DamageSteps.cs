/*
 * A ScriptableObject asset holding three lists of damage settings: engine torque and top speed,
 * front-wheel steering limit, and back-wheel stiffness and slip limit.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EngineDamage
{
    public float _fullTorque;
    public float _topSpeed;
}

[System.Serializable]
public class FrontWheelDamage
{
    public float _maximumSteer;
}

[System.Serializable]
public class BackWheelDamage
{
    public float _stiffness;
    public float _slipLimit;
}

/// <summary>
/// Assets of this type are created from the Assets/Damages menu.
/// </summary>
[CreateAssetMenu(fileName = "Damages", menuName = "Assets/Damages", order = 1)]
public class DamageSteps : ScriptableObject
{
    [Header("Setings")]
    public List<EngineDamage> _engineDamages = new List<EngineDamage>();
    public List<FrontWheelDamage> _frontWheelDamage = new List<FrontWheelDamage>();
    public List<BackWheelDamage> _backWheelDamage = new List<BackWheelDamage>();

}
