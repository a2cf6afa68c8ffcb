/*
 * Runs one play session. Awake reads the saved level and score, and GameInit loads the mode's
 * prefab and sets the mission time and start point. Start then shows the tip panel in Level mode
 * or the game panel in the other modes. Update counts curTime down once per second, or up in
 * Survival, and in Level mode checks the mission goals, ending in NextLevel or, when time runs
 * out, GameOver. KillEnemy, DestroyCar, KillHostage and HurtPlayer update counters, score and HP,
 * and level unlocks and best scores go to PlayerPrefs.
 */
using UnityEngine;
using Assets.Scripts.SWAT;

public class GameManager : MonoBehaviour {

	public Transform[] StartPos;

	public static GameManager instance = null;

	public static GameObject player;

	/// <summary>
	/// Static, so its value survives scene loads; left unset it is Level, the enum's first member.
	/// </summary>
	public static GameMode CurrentMode;

	public int HeroHP = 100;

	public bool gameOver = false;

	/// <summary>
	/// Static and reset in Awake; once set, Update stops counting time.
	/// </summary>
	public static bool nextLevel = false;

	public GameObject TipPlane;

	public UIInit GamePlane;

	public GameObject OverPlane;

	public UILabel OverTitle;

	public GameObject OverStatus;

	public GameObject HomeButton;

	public GameObject RestartButton;

	public GameObject NextButton;

	public GameObject MiniMap;

	public GameObject GunZoom;

	public GameObject Crosshair;

	public GameObject ActionCamera;

	public SWAT_LevelData LevelDatas;

	[HideInInspector]
	public int curLevel;

	int bestScore = 0; 
	int curScore = 0;
	float time;
	/// <summary>
	/// Seconds left, or seconds survived in Survival.
	/// </summary>
	float curTime;
	/// <summary>
	/// Time.time of the last one-second tick.
	/// </summary>
	float lastTime;
	int curPosition = 0;

	[HideInInspector]
	public int DestroyCarsNum = 0;
	[HideInInspector]
	public int KillEnemyNum = 0;
	int PlayerHP = 0;
	bool IsHostageDead = false;
	[HideInInspector]
	public bool IsGamePause = true;

	public ParticleSystem HitHeroParticle;
	public Canvas EasyTouchControlsCanvas;

	void Awake () 
	{
		instance = this;
		player = GameObject.FindGameObjectWithTag("Player");
		// CurLevel is stored 1-based and curLevel is 0-based. A stored 3 gives curLevel 2,
		// Missions[2] and the prefab Levels/Level 3.
		curLevel = PlayerPrefs.GetInt("CurLevel", 1) - 1;
		curScore = PlayerPrefs.GetInt("CurScore", 0);

		GameInit ();

		gameOver = false;
		nextLevel = false;
	}

	void Start () 
	{
		Facade.Instance.CloseBanner();

		// Starts the one-second tick clock.
		lastTime = Time.time;

		switch(CurrentMode)
		{
			case GameMode.Level:
				// Frozen with the action camera off until ClickStart.
				Time.timeScale = 0;
				ActionCamera.SetActive(false);
				TipPlane.SetActive(true);
				OverPlane.SetActive(false);
				GamePlane.gameObject.SetActive(false);
				break;
			case GameMode.Challenge:
				TipPlane.SetActive(false);
				OverPlane.SetActive(false);
				GamePlane.gameObject.SetActive(true);
				break;
			case GameMode.Survival:
				TipPlane.SetActive(false);
				OverPlane.SetActive(false);
				GamePlane.gameObject.SetActive(true);
				break;
		}
	}

	void Update () 
	{
		// IsGamePause stays true in Level mode until ClickStart, so no time passes while the tip
		// panel shows.
		if(gameOver || nextLevel || IsGamePause)
			return;

		// Ticks at most once per frame, once more than a second has passed. lastTime is then set
		// to now, so leftover fractions are dropped; at 30 fps a tick lands about 1.03 s after the
		// last.
		if(Time.time > lastTime + 1 && curTime > 0 && Time.timeScale != 0)
		{
			lastTime = Time.time;
			if(CurrentMode == GameMode.Survival)
				curTime++;
			else
				curTime--;
			if(CurrentMode == GameMode.Level)
			{
				CheckPassLevel();
			}
		}
		else if(curTime <= 0 && CurrentMode != GameMode.Survival)
		{
			// Reached when time runs out in Level or Challenge; Survival starts at 1 and only
			// counts up.
			GameOver();
		}
	}

	// The TipPlane's Start button: Level mode waits behind it, paused.
	public void ClickStart()
	{
		IsGamePause = false;
		Time.timeScale = 1;
		TipPlane.SetActive(false);
		GamePlane.gameObject.SetActive(true);
		ActionCamera.SetActive(true);
		EasyTouchControlsCanvas.enabled = true;
	}

	public void ClickHome()
	{
		Time.timeScale = 1;
		// timeScale is restored first because it stays at 0 across scene loads after a pause.
		Application.LoadLevel(0);
	}

	// Restart and Next: the loading scene plays the level in PlayerPrefs "CurLevel", which NextLevel has
	// already moved on.
	public void LoadCurLevel()
	{
		Time.timeScale = 1;
		Application.LoadLevel(2);
	}

	void GameOver()
	{
		gameOver = true;

		EasyTouchControlsCanvas.enabled = false;
		GamePlane.gameObject.SetActive(false);

		OverPlane.SetActive(true);
		RestartButton.SetActive(true);
		OverTitle.text = "FAILED";
		SetOverStatus();
		NextButton.SetActive(false);
		MiniMap.SetActive(false);

		Facade.Instance.ShowAd(AD_MODE.CROSS, AD_POS.BOTTOM);
	}

	void NextLevel()
	{
		// Best scores are keyed by mode and level index, e.g. "BestScore" + Level + 2 gives
		// BestScoreLevel2.
		bestScore = PlayerPrefs.GetInt("BestScore"+CurrentMode+curLevel, 0);

		MiniMap.SetActive(false);

		nextLevel = true;
		// Play stays frozen behind the result panel; ClickHome and LoadCurLevel set timeScale back
		// to 1.
		Time.timeScale = 0;
		ActionCamera.SetActive(false);

		GamePlane.gameObject.SetActive(false);
		OverPlane.SetActive(true);

		EasyTouchControlsCanvas.enabled = false;

		if(curScore > bestScore)
		{
			bestScore = curScore;
			PlayerPrefs.SetInt("BestScore"+CurrentMode+curLevel, curScore);
		}
		OverTitle.text = "SUCCESS";
		SetOverStatus();
		// Next shows only while another mission exists; with 20 missions, curLevel 19 hides it.
		NextButton.SetActive(curLevel + 1 < LevelDatas.Missions.Length);
		RestartButton.SetActive(false);

		// curLevel is 0-based and the saved keys are 1-based, so +2 names the following level.
		// Finishing curLevel 0 (Level 1) unlocks Level2 and makes it current.
		int level = curLevel + 2;
		
		PlayerPrefs.SetInt("Level" + level, 1);
		PlayerPrefs.SetInt("CurLevel", level);

		Facade.Instance.ShowAd(AD_MODE.CROSS, AD_POS.BOTTOM);
	}

	void SetOverStatus()
	{
		bestScore = PlayerPrefs.GetInt("BestScore"+CurrentMode+curLevel, 0);
		if(curScore > bestScore)
		{
			bestScore = curScore;
			PlayerPrefs.SetInt("BestScore"+CurrentMode+curLevel, curScore);
		}

		// Writes children 1, 3, 5 and 7 by index, so the panel needs at least eight UILabels in
		// that order.
		UILabel[] labels = OverStatus.GetComponentsInChildren<UILabel>();
		labels[1].text = TimeUtil.FormatSecondToString((int)curTime, true);
		labels[3].text = KillEnemyNum + " / " + LevelDatas.Missions[curLevel].KillEnemy;
		labels[5].text = curScore.ToString();
		labels[7].text = bestScore.ToString();
	}

	void SetStartPosition(int position)
	{
		// Start positions are 1-based: PlayerPos 1 uses StartPos[0].
		player.transform.position = StartPos[position-1].position;
		player.transform.rotation = StartPos[position-1].rotation;
	}

	void GameInit()
	{
		HitHeroParticle.gameObject.SetActive(false);
		AudioManager.Instance.Play("GameBgm");
		// HeroHP is out of 100, so 40 HP fills the bar to 0.4.
		GamePlane.transform.Find("Life/LifeBar_Top").GetComponent<UISprite>().fillAmount = HeroHP/100F;
		DestroyCarsNum = 0;
		KillEnemyNum = 0;
		IsHostageDead = false;
		switch(CurrentMode)
		{
			case GameMode.Level:
				Time.timeScale = 0;
				IsGamePause = true;
				EasyTouchControlsCanvas.enabled = false;
				curTime = LevelDatas.Missions[curLevel].LimitTime;
				_CurPosition = LevelDatas.Missions[curLevel].PlayerPos;
				// The prefab path uses the 1-based number, e.g. curLevel 0 loads Levels/Level 1.
				Instantiate(Resources.Load("Levels/Level " + (curLevel+1)), Vector3.zero, Quaternion.identity);
				break;
			case GameMode.Challenge:
				curLevel = 0;
				IsGamePause = false;
				GameObject challenge = (GameObject)Instantiate(Resources.Load("Challenge/Challenge"), Vector3.zero, Quaternion.identity);
				// Challenge and Survival replace LevelDatas with the data on their spawned prefab
				// and always use mission 0.
				LevelDatas = challenge.GetComponent<SWAT_LevelData>();
				curTime = LevelDatas.Missions[0].LimitTime;
				_CurPosition = LevelDatas.Missions[0].PlayerPos;
				break;
			case GameMode.Survival:
				curLevel = 0;
				IsGamePause = false;
				// Survival's clock counts up from 1; starting above 0 lets the tick condition in
				// Update pass.
				curTime = 1;
				GameObject survival = (GameObject)Instantiate(Resources.Load("Survival/Survival"), Vector3.zero, Quaternion.identity);
				LevelDatas = survival.GetComponent<SWAT_LevelData>();
				_CurPosition = LevelDatas.Missions[0].PlayerPos;
				break;
		}

		SetStartPosition(_CurPosition);
		MiniMap.SetActive(false);
	}

	public int _CurPosition{
		set{curPosition = value;}
		get{return curPosition;}
	}

	public int _CurScore{
		set{curScore = value;}
		get{return curScore;}
	}

	public float _CurTime{
		get{return curTime;}
	}

	public void HurtPlayer(int AttackDamage)
	{
		// No damage is taken after death, so GameOver is called from here once.
		if(HeroHP <= 0)
			return;
		HitHeroParticle.gameObject.SetActive(true);
		HitHeroParticle.Play();
		NGUITools.PlaySound(Resources.Load("Audio/Hurt") as AudioClip);
		GamePlane.GetHurt();
		HeroHP -= AttackDamage;
		GamePlane.transform.Find("Life/LifeBar_Top").GetComponent<UISprite>().fillAmount = HeroHP/100F;
		if(HeroHP <= 0)
		{
			// Clamped so the bar does not go below empty.
			HeroHP = 0;
			GameOver();
		}
	}

	internal void DestroyCar(int score)
	{
		DestroyCarsNum++;
		_CurScore += score;
	}

	internal void KillEnemy(int score)
	{
		KillEnemyNum++;
		_CurScore += score;
	}

	internal void KillHostage()
	{
		IsHostageDead = true;
		GameOver();
	}

	void CheckPassLevel()
	{
		// All three goals must be met together. The check runs only on the one-second tick, so a
		// finishing kill can take up to a second to end the level.
		if(KillEnemyNum >= LevelDatas.Missions[curLevel].KillEnemy && DestroyCarsNum >= LevelDatas.Missions[curLevel].ShootCar && _CurScore >= LevelDatas.Missions[curLevel].GetScore)
		{
			NextLevel();
		}
	}

	public enum GameMode{ Level, Challenge, Survival }
}
