/*
 * Hostage that idles until its hp reaches zero. It then crossfades to its death clip, is destroyed
 * after 3 seconds, and ends the game through GameManager.KillHostage.
 */
using UnityEngine;

namespace Assets.Scripts.SWAT
{
	public class SWAT_Hostage : SWAT_Status 
	{
		private enum HostageState
		{
			Idle,
			Dead
		}
		private HostageState CurrentState;
		
		private Animation mAnimation;

		private void Start()
		{
			mAnimation = GetComponent<Animation>();
			SetState(HostageState.Idle);
		}
		
		
		public override void ApplyDamage (int damage)
		{
			// Hits after death are ignored, so KillHostage runs once.
			if(hp <= 0)
				return;
			hp -= damage;
			
			if(hp <= 0)
			{
				SetState(HostageState.Dead);
			}
		}
		
		private void SetState(HostageState state)
		{
			CurrentState = state;
			switch(CurrentState)
			{
				case HostageState.Idle:
					mAnimation.CrossFade(CurrentState.ToString(), 0.1f);
					break;
				case HostageState.Dead:
					Dead();
					break;
			}
		}

		public override void Dead()
		{
			// When reached through SetState, CurrentState is already Dead, so the clip named Dead
			// is used.
			mAnimation.CrossFade(CurrentState.ToString(), 0.2f);
			base.Dead();
			Destroy(gameObject, 3);
			GameManager.instance.KillHostage();
			
		}
	}
}
