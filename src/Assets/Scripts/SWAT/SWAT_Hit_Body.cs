/*
 * On a body hit, passes the bullet's full damage to the root object's SWAT_Status, if it has one,
 * then calls AddAudio at the hit point.
 */
using UnityEngine;

namespace Assets.Scripts.SWAT
{
	public class SWAT_Hit_Body : AS_BulletHiter 
	{
		public override void OnHit (RaycastHit hit, AS_Bullet bullet)
		{
			if(RootObject.GetComponent<SWAT_Status>())
				RootObject.GetComponent<SWAT_Status>().ApplyDamage(bullet.Damage);
			AddAudio(hit.point);
			base.OnHit (hit, bullet);
		}
	}
}
