/*
 * Drives an enemy through a small state machine of idle, walk, run, shoot and death. SetState does
 * the one-time work of entering a state, such as the target point, timer, animation and speed.
 * Update ticks the current state, may switch it, and then calls Move to step toward
 * targetPosition. Damage arrives through ApplyDamage, which either enters Death or, for an enemy
 * that is walking or idle, lets CheckDis choose a reaction from its distance to the player. The
 * timethink and ShootTime timers count frames, not seconds.
 */
using UnityEngine;

namespace Assets.Scripts.SWAT
{
	public class SWAT_Enemy : SWAT_Status 
	{
		public enum AttackPattern{None, Active, Passive}

		public AttackPattern Pattern = AttackPattern.Passive;
		
		public float WalkRadius = 5.0f;
		public float TrackRadius = 10.0f;
		public float AttackRadius = 5.0f;
		public int AttackDamage = 40;
		[Range(0, 100)]public int HitRate = 60;
		/// <summary>
		/// Counted in frames: Shoot decrements ShootTime once per Update and fires when it reaches
		/// 0, so 60 gives one shot every 61 frames.
		/// </summary>
		public float ShootInterval = 60.0f;
		public float MoveSpeed = 1.0f;
		/// <summary>
		/// MoveSpeed is shared by every state. Run sets it to RunSpeed, Shoot and Death set it to
		/// 0, and Walk and Idle move at whatever value it last held.
		/// </summary>
		public float RunSpeed = 2.0f;

		private Vector3 SpawnPos;
		private Vector3 targetPosition;
		/// <summary>
		/// Frames left before Idle or Walk ends; Update takes one off per frame.
		/// </summary>
		private int timethink;
		private float ShootTime;
	
		private enum EnemyStates
		{
			Idle,
			Walk,
			Run,
			Shoot,
			Death,
			Track
		}
		private EnemyStates CurrentState;
		private EnemyStates LastState;
	
		private Animation _mAnimation;
		private Animation mAnimation
		{
			get
			{
				if(_mAnimation == null)
				{
					_mAnimation = GetComponent<Animation>();
				}
				return _mAnimation;
			}
		}
	
		private Transform mtrans;
		private Transform player;
	
		/// <summary>
		/// Distance to targetPosition on the previous frame; Walk and Run use it to tell when the
		/// enemy has stopped getting closer.
		/// </summary>
		private float LastDis;

		public AudioClip[] ShootSounds;

		void Start()
		{
			player = GameObject.FindGameObjectWithTag("Player").transform;
			mtrans = transform;
			SpawnPos = transform.position;
			SetState(EnemyStates.Walk);
		}

		private void SetState(EnemyStates state)
		{
			// Death reads LastState to pick the animation for dying mid-shot.
			LastState = CurrentState;
			CurrentState = state;
			switch(CurrentState)
			{
				case EnemyStates.Idle:
					timethink = 100;
					// The target is the enemy's own position, so Move takes no step while idle.
					targetPosition = mtrans.position;
					mAnimation.CrossFade(CurrentState.ToString(), 0.3f);
					break;
				case EnemyStates.Walk:
					timethink = Random.Range(100, 300);
					// Random point in a square around the spawn point. For example, WalkRadius 5
					// gives x and z offsets in [-5, 5]; Move later matches y to the enemy's
					// height.
					targetPosition = SpawnPos + new Vector3(Random.Range(-WalkRadius, WalkRadius), 0, Random.Range(-WalkRadius, WalkRadius));
					mAnimation.CrossFade("Walk", 0.3f);
					// No step is taken yet, so the first stall check passes.
					LastDis = float.MaxValue;
					break;
				case EnemyStates.Run:
					switch (Pattern) {
					case AttackPattern.Active:
						MoveSpeed = RunSpeed;
						// The player's position is read once here; Run does not follow the player
						// afterwards.
						targetPosition = player.position;
						break;
					case AttackPattern.None:
						MoveSpeed = RunSpeed;
						targetPosition = SpawnPos + new Vector3(Random.Range(-WalkRadius*2, WalkRadius*2), 0, Random.Range(-WalkRadius*2, WalkRadius*2));
						break;
					case AttackPattern.Passive:
						MoveSpeed = RunSpeed;
						targetPosition = player.position;
						break;
					}
					mAnimation.CrossFade(CurrentState.ToString(), 0.3f);
					// Reset as in Walk, so the first Run frame never counts as stalled.
					LastDis = float.MaxValue;

					break;
				case EnemyStates.Shoot:
					MoveSpeed = 0;
					// A full interval passes before the first shot.
					ShootTime = ShootInterval;
					mAnimation.CrossFade("Shoot_1", 0.3f);
					break;
				case EnemyStates.Track:
					// Track only re-enters SetState as Run. It ends with CurrentState Run and
					// LastState Track.
					SetState(EnemyStates.Run);
					break;
				case EnemyStates.Death:
					MoveSpeed = 0;
					if(LastState == EnemyStates.Shoot)
						mAnimation.CrossFade("AttackDeath", 0.3f);
					else
						mAnimation.CrossFade(CurrentState.ToString(), 0.3f);
					Dead();
					break;
			}
		}
	
		void Update () 
		{
			// While paused, no state ticks and no movement happen.
			if(Time.timeScale == 0)
				return;
			float dis = Vector3.Distance(player.position, transform.position);
			// Active enemies re-check range every frame while they walk or idle, while Passive ones
			// react only when hit, through CheckDis.
			if (Pattern == AttackPattern.Active && (CurrentState == EnemyStates.Walk || CurrentState == EnemyStates.Idle)) {
				if(dis < AttackRadius)
				{
					SetState(EnemyStates.Shoot);
				}
				else if (dis < TrackRadius) {
					SetState(EnemyStates.Track);
				}
			}

			switch(CurrentState)
			{
				case EnemyStates.Idle:
					if(timethink <= 0)
					{
						SetState(EnemyStates.Walk);
					}
					else{
						timethink--;
					}
					break;
				case EnemyStates.Walk:
					// With MoveSpeed 1 at 60 fps a step is about 0.0167, so the walk ends once a
					// frame closes less than about 0.0083.
					float walkDis = Vector3.Distance(mtrans.position, targetPosition);
					// Ends the walk on timeout or when it closes less than half a step in a frame,
					// which covers both arriving and being blocked.
					if(timethink <= 0 || LastDis - walkDis < Time.deltaTime * MoveSpeed / 2)
					{
						SetState(EnemyStates.Idle);
					}
					else
					{
						timethink--;
					}
					Rotate();
					LastDis = walkDis;
					break;
				case EnemyStates.Run:
					Rotate();
					float runDis = Vector3.Distance(mtrans.position, targetPosition);
					// Run ends the same way as a stalled walk. Active and Passive then shoot, and
					// None goes idle.
					if(LastDis -runDis < Time.deltaTime * MoveSpeed / 2)
					{
						switch(Pattern)
						{
						case AttackPattern.Active:
							SetState(EnemyStates.Shoot);
							break;
						case AttackPattern.Passive:
							SetState(EnemyStates.Shoot);
							break;
						case AttackPattern.None:
							SetState(EnemyStates.Idle);
							break;
						}
					}
					LastDis = runDis;
					break;
				case EnemyStates.Track:
					// Never held across frames, because entering Track switches straight to Run.
					break;
				case EnemyStates.Shoot:
					Rotate();
					// Fires each time the interval runs out.
					if(ShootTime <= 0)
					{
						Shoot();
					}
					else{
						ShootTime--;
					}
					break;
				case EnemyStates.Death:
				
					break;
			}
		
			// Runs in every state; in Shoot and Death MoveSpeed is 0, so the enemy stays put.
			Move();
		}
	
		private void Shoot()
		{
			ShootTime = ShootInterval;
			// Shoot_1 is entered with the state; each shot crossfades to Shoot_2.
			mAnimation.CrossFade("Shoot_2");
			AddAudio(mtrans.position);
			// Random.Range with ints excludes its upper bound, so the roll is 0–99. HitRate 60
			// hits on rolls 0–59, which is 60 percent.
			if (Random.Range (0, 100) < HitRate) {
				GameManager.instance.HurtPlayer(AttackDamage);
			}
		}
	
		private void Rotate()
		{
			Quaternion targetRotation = Quaternion.LookRotation((targetPosition - transform.position).normalized);
			// At 60 fps the factor is about 0.083, so each frame covers roughly 8% of the
			// remaining turn.
			mtrans.rotation = Quaternion.Lerp(transform.rotation,targetRotation, Time.deltaTime * 5);
		}
	
		private void Move()
		{
			// Flattening the target's height keeps MoveTowards on the horizontal plane.
			targetPosition.y = transform.position.y;
			transform.position = Vector3.MoveTowards(transform.position, targetPosition, Time.deltaTime * MoveSpeed);
		}

		public override void Dead()
		{
			base.Dead();
			// The body stays 3 seconds so the death animation can play.
			Destroy(gameObject, 3);
			GameManager.instance.KillEnemy(score);
		}

		public override void ApplyDamage(int damage)
		{
			// Hits on an enemy that is already dead are ignored, so Death and the kill score
			// happen once.
			if(hp <= 0)
				return;

			hp -= damage;
			if(hp <= 0)
			{
				SetState(EnemyStates.Death);
			}
			else if (CurrentState == EnemyStates.Walk || CurrentState == EnemyStates.Idle)
			{
				// Only a walking or idle enemy reacts to damage; one that is running or shooting
				// keeps its state.
				CheckDis();
			}
		}

		void CheckDis ()
		{
			float dis = Vector3.Distance(player.position, transform.position);
			switch (Pattern) {
			case AttackPattern.Active:
				// Nearer Active enemies are left to the range check in Update.
				if (dis > TrackRadius) {
					SetState(EnemyStates.Run);
				}
				break;
			case AttackPattern.None:
				SetState(EnemyStates.Run);
				break;
			case AttackPattern.Passive:
				// Example with AttackRadius 5 and TrackRadius 10: at 4 it shoots, and at 7 or 12
				// it runs. Track and Run both head to the player's current position.
				if (dis < AttackRadius) {
					SetState(EnemyStates.Shoot);
				}
				else if (dis < TrackRadius) {
					SetState(EnemyStates.Track);
				}
				else {
					SetState(EnemyStates.Run);
				}
				break;
			}
		}

		public void AddAudio (Vector3 point)
		{
			// Builds a template object, clones it at the point and destroys the template. The
			// clone gets ShootSounds and is destroyed after 3 seconds.
			GameObject g = new GameObject("SoundHit");
			g.AddComponent<AS_SoundOnHit>();

			GameObject newGO = (GameObject)Instantiate(g, point, Quaternion.identity);
			Destroy(g);
			newGO.GetComponent<AS_SoundOnHit>().Sounds = ShootSounds;
			
			
			Destroy(newGO, 3);
		}
	}
}
