/*
 * Head hit: same as a body hit but with triple damage, so a 25-damage bullet deals 75.
 */
using UnityEngine;

namespace Assets.Scripts.SWAT
{
	public class SWAT_Hit_Head : AS_BulletHiter 
	{
		public override void OnHit (RaycastHit hit, AS_Bullet bullet)
		{
			if(RootObject.GetComponent<SWAT_Status>())
				RootObject.GetComponent<SWAT_Status>().ApplyDamage(bullet.Damage * 3);
			AddAudio(hit.point);
			base.OnHit (hit, bullet);
		}
	}
}
