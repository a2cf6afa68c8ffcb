/*
 * Each frame zeroes the local Y and Z Euler angles, so only rotation about the local X axis
 * remains.
 */
using UnityEngine;

namespace Assets.Scripts.SWAT
{
	public class KeepYZRotation : MonoBehaviour 
	{
		Transform mTransform;
		Vector3 rotation;
	
		void Awake()
		{
			mTransform = transform;
		}
	
		void Update()
		{
			rotation = mTransform.localEulerAngles;
			rotation.y = 0;
			rotation.z = 0;
			mTransform.localEulerAngles = rotation;
		}
	}
}
