/*
 * Every _ResetTimer seconds, stops the rigidbody and puts the object back at the position and
 * rotation recorded in Awake.
 */
using UnityEngine;

public class ResetDynamicObject : MonoBehaviour
{
    public float _ResetTimer = 5;
    private float _ResetTimerValue;
    private Vector3 _OriginalPosition = Vector3.zero;
    private Quaternion _OriginalRotation = Quaternion.identity;

	// Use this for initialization
	void Awake () 
    {
        _OriginalPosition = transform.position;
        _OriginalRotation = transform.rotation;

        _ResetTimerValue = _ResetTimer;
	}
	
	// Update is called once per frame
	void Update () 
    {
        _ResetTimerValue -= Time.deltaTime;

        // The timer counts down by frame time and resets to the full value, so any leftover
        // negative time is dropped; 5 seconds at 60 fps is about 300 frames.
        if(_ResetTimerValue <= 0)
        {
            rigidbody.velocity = Vector3.zero;
            rigidbody.angularVelocity = Vector3.zero;

            transform.position = _OriginalPosition;
            transform.rotation = _OriginalRotation;

            _ResetTimerValue = _ResetTimer;
        }
	}
}
