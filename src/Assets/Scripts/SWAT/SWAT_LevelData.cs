/*
 * Inspector-set list of missions, one per level. GameManager reads the time limit, kill, car and
 * score goals, and the 1-based start point.
 */
using UnityEngine;

namespace Assets.Scripts.SWAT
{
	[System.Serializable]
	public class SWAT_LevelData : MonoBehaviour 
	{
		[System.Serializable]
		public struct LevelMission
		{
			public int LimitTime;
			public int KillEnemy;
			public int ShootCar;
			public int GetScore;
			public int PlayerPos;
		}
	
		public LevelMission[] Missions;
	}
}
