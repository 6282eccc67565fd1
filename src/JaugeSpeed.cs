using System.Collections.Generic;
using UnityEngine;

public class JaugeSpeed : MonoBehaviour
{
    [SerializeField]
    private List<int> _limitSpeeds = new List<int>();
    [SerializeField]
    private float _maxAngle;
    [SerializeField]
    private float _maxSpeed;
    [SerializeField]
    private Transform _rootArrow; //arrow to rotate

    private float _startAngle; //Rel to _rootArrow
    private float _currentSpeed; // Rel to truck
    public int LevelSpeed { get; set; }

    // Start is called before the first frame update
    void Start()
    {
        _startAngle = _rootArrow.localRotation.eulerAngles.z;
    }

    // Update is called once per frame
    void Update()
    {
        if (!SingletonCO<GameDatas>.Instance.LocalPlayer)
        {
            return;
        }
        // Measures the local car's rigidbody speed.
        _currentSpeed = SingletonCO<GameDatas>.Instance.LocalPlayer._rigidbody.velocity.magnitude;
        // Needle angle scales linearly: at half _maxSpeed with _maxAngle 180, it turns 90 degrees
        // from the start angle.
        float rotateValue = _currentSpeed / _maxSpeed;
        rotateValue *= _maxAngle;
        //Rotate arrow
        _rootArrow.localRotation = Quaternion.Euler(0, 0, _startAngle - rotateValue);
        //Update visually speed level
        LevelSpeed = 0;
        for (int i = 0; i < _limitSpeeds.Count; i++)
        {
            if (_currentSpeed >= _limitSpeeds[i])
            {
                LevelSpeed = i + 1;
            }
        }
    }
}
