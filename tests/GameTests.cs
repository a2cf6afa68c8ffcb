/*
 * Drives the game through text commands sent to Game.Run ("click", "wait", "aim", "key") and
 * checks the returned screen text, together with component fields, PlayerPrefs and the live object
 * list. Most tests start over with Game.Start, directly or through Enter, and Shoot turns a
 * target's position into an aim command followed by a Shoot click. Waits advance game time, so
 * timing assertions depend on the wait lengths.
 */
using System.Linq;
using UnityEngine;
using Assets.Scripts.SWAT;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// GameObject.Find gives null for an absent name, so asking for a missing object throws here
	/// instead of returning a default.
	/// </summary>
	static T Find<T>(string name)
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>
	/// The 4-second wait lets loading finish; callers expect the returned screen to start with
	/// "scene 3".
	/// </summary>
	static string Enter(string mode, string level = null)
	{
		Game.Start();
		Game.Run("click " + mode);
		if(level != null)
			Game.Run("click " + level);
		return Game.Run("wait 4");
	}

	/// <summary>
	/// Height is added to the target's y: the tests use 1 for body shots and 2.2 for head shots,
	/// and expect a body shot to leave an enemy at 150 hp and a head shot at 50.
	/// </summary>
	static string Shoot(string target, float height)
	{
		Vector3 p = GameObject.Find(target).transform.position;
		Game.Run("aim " + p.x + " " + (p.y + height) + " " + p.z);
		return Game.Run("click Shoot");
	}

	[Fact]
	public void KeepYZRotationKeepsOnlyTheLocalXAngle()
	{
		Engine.Reset();
		Transform gun = new GameObject("Gun").AddComponent<KeepYZRotation>().transform;
		gun.localEulerAngles = new Vector3(30, 40, 50);
		// One frame lets the component's per-frame code run, turning (30, 40, 50) into (30, 0, 0).
		Engine.Frame();
		Assert.Equal("(30.0, 0.0, 0.0)", gun.localEulerAngles.ToString());
	}

	[Fact]
	public void LevelSelectOpensUnlockedLevelsSlidesPagesAndStartsALevel()
	{
		Game.Start();
		// Unlocking is a PlayerPrefs flag, set before the select screen opens, so Level2 shows as
		// open while Level3 stays refused.
		PlayerPrefs.SetInt("Level2", 1);
		string screen = Game.Run("click Level");
		Assert.DoesNotContain("Level2 locked", screen);
		Assert.StartsWith("Level3 refused", Game.Run("click Level3"));
		// Splitting off the sounds section makes EndsWith test the buttons line; Previous appears
		// only after the 2-second slide.
		Assert.EndsWith("buttons: Level1 Level2 Back", Game.Run("click Next").Split("\nsounds")[0]);
		Assert.Contains("buttons: Level1 Level2 Previous Back", Game.Run("wait 2"));
		Assert.Equal(-8, GameObject.Find("Page2").transform.localPosition.x);
		Game.Run("click Previous");
		Assert.Contains("buttons: Level1 Level2 Next Back", Game.Run("wait 2"));
		Assert.StartsWith("scene 0", Game.Run("key Escape"));
		Game.Run("click Level");
		Assert.StartsWith("scene 2", Game.Run("click Level2"));
		Assert.Equal(2, PlayerPrefs.GetInt("CurLevel", 0));
	}

	[Fact]
	public void LoadingShowsOneTipAndFillsTheBarBeforeTheGameLoads()
	{
		Game.Start();
		string screen = Game.Run("click Survival");
		Assert.Single(screen.Split('\n'), line => line.StartsWith("Tip:"));
		string last = screen;
		float bar = 0;
		// Zero-length waits poll the loading scene up to 200 times; last and bar keep the final
		// loading frame, which must already read 100% and a full bar before scene 3 appears.
		for(int i = 0; i < 200 && screen.StartsWith("scene 2"); i++)
		{
			last = screen;
			bar = Find<UISlider>("Slider").value;
			screen = Game.Run("wait 0");
		}
		Assert.Contains("Percentage: 100%", last);
		Assert.Equal(1, bar);
		Assert.StartsWith("scene 3", screen);
	}

	[Fact]
	public void EachMenuModeReachesTheGameAndLevelModeWaitsForStart()
	{
		// Each Enter restarts the game, so only the last mode, Level, is still running when Start
		// is clicked.
		foreach(string mode in new[] { "Challenge", "Survival", "Level" })
		{
			Assert.StartsWith("scene 3", Enter(mode, mode == "Level" ? "Level1" : null));
			Assert.Equal(mode, GameManager.CurrentMode.ToString());
		}
		Assert.Contains("Time: 01:00", Game.Run("click Start") + Game.Run("wait 0.5"));
		Assert.Contains("Time: 00:58", Game.Run("wait 2"));
	}

	[Fact]
	public void MenuMusicRunsOnIntoLevelSelectAndTheGamePlaysItsOwn()
	{
		Assert.Contains("sounds: MianBgm", Game.Start());
		AudioManager first = AudioManager.Instance;
		string screen = Game.Run("click Level");
		Assert.Contains("music MianBgm", screen);
		// An empty sounds list means no new sound started while the menu music carried on.
		Assert.EndsWith("sounds: ", screen);
		Assert.Single(Engine.Objects, go => go.name == "AudioManager");
		Assert.Same(first, AudioManager.Instance);
		Game.Run("click Level1");
		Assert.Contains("music GameBgm", Game.Run("wait 4"));
	}

	[Fact]
	public void BodyShotsHurtOnceHeadShotsThriceAndCarsScore()
	{
		Enter("Challenge");
		Shoot("Enemy1", 1);
		Shoot("Enemy3", 2.2f);
		Assert.Equal(150, Find<SWAT_Enemy>("Enemy1").hp);
		Assert.Equal(50, Find<SWAT_Enemy>("Enemy3").hp);
		Assert.Contains("Score: 50", Shoot("Car", 0) + Game.Run("wait 0.2"));
		// The car must be gone from the screen one frame after the score shows.
		Assert.DoesNotContain("Car ", Game.Run("wait 0"));
	}

	[Fact]
	public void ZoomCyclesWithTheScopeAndAShotOrAPauseResetsIt()
	{
		Enter("Level", "Level1");
		GunHanddle gun = Find<GunHanddle>("Player");
		// Before Start is clicked, the controller's Zoom leaves ZoomLevel at 0 even after
		// gun.Zoom(2).
		gun.Zoom(2);
		Find<SWAT_PlayerControler>("Player").Zoom();
		Assert.Equal(0, gun.ZoomLevel);
		Game.Run("click Start");
		Assert.Contains("zoom 1", Game.Run("click Zoom"));
		Assert.Null(GameObject.Find("Crosshair"));
		Assert.Contains("zoom 2", Game.Run("click Zoom"));
		Assert.Contains("zoom 0", Game.Run("click Zoom"));
		Assert.Null(GameObject.Find("GunZoom"));
		Game.Run("click Zoom");
		Assert.Contains("zoom 0", Game.Run("click Shoot"));
	}

	[Fact]
	public void AHitPassiveEnemyFiresEachIntervalAndANoneOneNever()
	{
		Enter("Challenge");
		// With HitRate 100 each shot that fires lands, so HP changes count shots: 100 becomes 60,
		// then 20, at 40 per shot.
		Find<SWAT_Enemy>("Enemy1").HitRate = Find<SWAT_Enemy>("Enemy3").HitRate = 100;
		Shoot("Enemy3", 1);
		Game.Run("wait 3");
		Assert.Equal(100, GameManager.instance.HeroHP);
		Shoot("Enemy1", 1);
		Assert.Matches("Enemy1 \\(.*\\) Run", Game.Run("wait 1"));
		// Waits frame by frame, at most 300 times, until Enemy1's firing animation appears.
		for(int i = 0; i < 300 && !Game.Run("wait 0").Contains("Shoot_1"); i++);
		Game.Run("wait 1");
		Assert.Equal(100, GameManager.instance.HeroHP);
		Assert.Contains("Shoot", Game.Run("wait 1.5"));
		Assert.Equal(60, GameManager.instance.HeroHP);
		Game.Run("wait 2");
		Assert.Equal(20, GameManager.instance.HeroHP);
	}

	[Fact]
	public void AnActiveEnemyInRangeOpensFire()
	{
		Enter("Challenge");
		Find<SWAT_Enemy>("Enemy2").HitRate = 100;
		// This position puts the player within Enemy2's reach without any shot to provoke it.
		GameManager.player.transform.position = new Vector3(0, 1.6f, 4);
		Assert.Matches("Enemy2 \\(.*\\) Run", Game.Run("wait 1"));
		Game.Run("wait 6");
		Assert.Equal(60, GameManager.instance.HeroHP);
	}

	[Fact]
	public void AKilledEnemyCountsOncePlaysItsDeathAndIsGoneThreeSecondsLater()
	{
		Enter("Challenge");
		GameManager.player.transform.position = new Vector3(-4, 1.6f, 5);
		Shoot("Enemy1", 2.2f);
		Assert.Contains("AttackDeath", Shoot("Enemy1", 1));
		Shoot("Enemy3", 2.2f);
		Game.Run("wait 0.5");
		Assert.Matches("Enemy3 \\(.*\\) Death", Shoot("Enemy3", 2.2f));
		Shoot("Enemy3", 2.2f);
		// The extra shot at the dying Enemy3 adds no kill, so two kills give 200 points.
		Assert.Equal(2, GameManager.instance.KillEnemyNum);
		Assert.Equal(200, GameManager.instance._CurScore);
		string screen = Game.Run("wait 3");
		Assert.DoesNotContain("Enemy1", screen);
		Assert.DoesNotContain("Enemy3", screen);
	}

	[Fact]
	public void AShotHostageDiesAndTheMissionFails()
	{
		Enter("Challenge");
		string screen = Shoot("Hostage", 1);
		Assert.Contains("Hostage (8.0, 0.0, 8.0) Dead", screen);
		Assert.Contains("OverTitle: FAILED", screen);
	}

	[Fact]
	public void EachHitHurtsThePlayerUntilTheGameIsOver()
	{
		Enter("Challenge");
		GameManager.instance.HurtPlayer(40);
		string screen = Game.Run("wait 0");
		Assert.Contains("life 0.6", screen);
		Assert.EndsWith("sounds: Hurt", screen);
		Assert.NotNull(GameObject.Find("Hurt"));
		Assert.True(GameManager.instance.HitHeroParticle.isPlaying);
		Game.Run("wait 1");
		Assert.Null(GameObject.Find("Hurt"));
		GameManager.instance.HurtPlayer(40);
		GameManager.instance.HurtPlayer(40);
		// Three hits of 40 total 120, but HeroHP is expected to stop at 0.
		Assert.Equal(0, GameManager.instance.HeroHP);
		Assert.Contains("OverTitle: FAILED", Game.Run("wait 0"));
	}

	[Fact]
	public void PassingALevelNeedsAllTargetsThenShowsSuccessAndUnlocksTheNext()
	{
		Enter("Level", "Level1");
		Game.Run("click Start");
		Assert.Contains("Kill: 1", Shoot("Enemy1", 2.2f));
		Assert.DoesNotContain("SUCCESS", Game.Run("wait 1.5"));
		Shoot("Car", 0);
		string screen = Game.Run("wait 1.5");
		Assert.Contains("OverTitle: SUCCESS", screen);
		// Status7 shows the best score, here 150, the score earned on this level.
		Assert.Contains("Status7: 150", screen);
		Assert.Contains("buttons: Home Next", screen);
		Assert.Equal(1, PlayerPrefs.GetInt("Level2", 0));
		Game.Run("click Next");
		Game.Run("wait 4");
		Assert.NotNull(GameObject.Find("Level 2(Clone)"));
	}

	[Fact]
	public void TheFifthLevelOffersNoNextKeepsAHigherBestAndHomeLeadsToTheMenu()
	{
		Game.Start();
		PlayerPrefs.SetInt("Level5", 1);
		// The test expects Level5's best to be read from BestScoreLevel4, and the higher stored
		// 400 to beat this run's 350.
		PlayerPrefs.SetInt("BestScoreLevel4", 400);
		Game.Run("click Level");
		Game.Run("click Level5");
		Game.Run("wait 4");
		Game.Run("click Start");
		GameManager.instance.KillEnemyNum = 3;
		GameManager.instance.DestroyCarsNum = 1;
		GameManager.instance._CurScore = 350;
		string screen = Game.Run("wait 1.5");
		Assert.Contains("OverTitle: SUCCESS", screen);
		Assert.Contains("Status7: 400", screen);
		Assert.Contains("buttons: Home\n", screen);
		Assert.Contains("music MianBgm", Game.Run("click Home"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void TimedModesFailWhenTheClockRunsOut()
	{
		foreach(string mode in new[] { "Challenge", "Level" })
		{
			Enter(mode, mode == "Level" ? "Level1" : null);
			Game.Run("click Start");
			// 65 seconds outlasts the one-minute clock shown at the start.
			string screen = Game.Run("wait 65");
			Assert.Contains("OverTitle: FAILED", screen);
			Assert.Contains("buttons: Home Restart", screen);
		}
	}

	[Fact]
	public void SurvivalCountsUpUntilThePlayerDies()
	{
		Enter("Survival");
		// Survival's clock counts up rather than down.
		Assert.Contains("Time: 00:03", Game.Run("wait 2"));
		GameManager.instance.HurtPlayer(100);
		Assert.Contains("OverTitle: FAILED", Game.Run("wait 0"));
	}
}
