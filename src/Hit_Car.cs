/*
 * On a car hit, calls CarStatus.ApplyScore and AddAudio, then destroys the car 0.1 s later.
 */
using UnityEngine;
using Assets.Scripts.SWAT;

public class Hit_Car : AS_BulletHiter 
{
	public override void OnHit (RaycastHit hit, AS_Bullet bullet)
	{
		transform.GetComponent<CarStatus>().ApplyScore();
		AddAudio(hit.point);
		base.OnHit (hit, bullet);
		Destroy(gameObject, 0.1f);	// Remove
	}
}
