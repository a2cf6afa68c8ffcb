// Stand-in for the sniper-weapon kit: the bullet, the hit boxes' base, the hit sound and the gun on the
// player.
using UnityEngine;

public class AS_Bullet
{
	public int Damage;
}

public class AS_BulletHiter : MonoBehaviour
{
	// The object whose SWAT_Status takes the damage.
	public GameObject RootObject;
	public AudioClip[] Sounds;

	public virtual void OnHit(RaycastHit hit, AS_Bullet bullet)
	{
	}

	public void AddAudio(Vector3 point)
	{
		GameObject sound = new GameObject("SoundHit");
		sound.transform.position = point;
		sound.AddComponent<AS_SoundOnHit>().Sounds = Sounds;
		Destroy(sound, 3);
	}
}

public class AS_SoundOnHit : MonoBehaviour
{
	public AudioClip[] Sounds;

	// Plays one of the Sounds handed to it, if any.
	void Start()
	{
		if(Sounds == null || Sounds.Length == 0)
			return;
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.clip = Sounds[Random.Range(0, Sounds.Length)];
		source.Play();
	}
}

public class GunHanddle : MonoBehaviour
{
	public int Damage = 50;
	public int ZoomLevel;
	public GameObject ScopeBackground;
	public GameObject Crosshair;

	// Casts a ray along the player's aim and hands a bullet to each hiter of the first collider hit.
	public void Shoot()
	{
		RaycastHit hit;
		if(!Physics.Raycast(transform.position, transform.rotation * new Vector3(0, 0, 1), out hit))
			return;
		AS_Bullet bullet = new AS_Bullet();
		bullet.Damage = Damage;
		foreach(AS_BulletHiter hiter in hit.collider.gameObject.GetComponents<AS_BulletHiter>())
			hiter.OnHit(hit, bullet);
	}

	public void Zoom(int level)
	{
		ZoomLevel = level;
	}

	// The scope background for a level above 0, the crosshair at 0.
	public void Switchbg(int level)
	{
		ScopeBackground.SetActive(level > 0);
		Crosshair.SetActive(level == 0);
	}
}
