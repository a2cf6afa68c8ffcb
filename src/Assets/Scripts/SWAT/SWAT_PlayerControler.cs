/*
 * Forwards UI shoot and zoom actions to the GunHanddle on the same object.
 */
using UnityEngine;

namespace Assets.Scripts.SWAT
{
	public class SWAT_PlayerControler : MonoBehaviour 
	{

		private GunHanddle gunHanddle;
	
		private void Awake()
		{
			gunHanddle = GetComponent<GunHanddle>();
		}
	
		//battle
		
		public void Shoot()
		{
			gunHanddle.Shoot();
			// Firing sets the gun's zoom to 0.
			gunHanddle.Zoom(0);
		}
	
		private int zoom = 0;
		public void Zoom()
		{
			if (Time.timeScale == 0)
			{
				gunHanddle.Zoom(0);
			}
			else{
				// Cycles 0, 1, 2, 0. While paused the gun is set to 0 and the counter does not
				// advance.
				zoom += 1;
				zoom = zoom > 2 ? 0 : zoom;
				gunHanddle.Zoom(zoom);
				gunHanddle.Switchbg(zoom);
			}
		}
	}
}
