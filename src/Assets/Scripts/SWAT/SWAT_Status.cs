using UnityEngine;

namespace Assets.Scripts.SWAT
{
	/// <summary>
	/// Health and score of a target that bullets can hurt, set per prefab.
	/// </summary>
	public class SWAT_Status : MonoBehaviour 
	{
		public int hp = 100;
		public int score = 100;

		public virtual void ApplyDamage(int damage)
		{
			hp -= damage;
			if(hp <= 0)
			{
				Dead();
			}
		}

		public virtual void Dead()
		{
		}
	}
}
