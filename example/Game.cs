// The engine's part, as the editor's scene files and the player would hold it: builds the four scenes and the
// prefabs in code, runs the frames, reads the typed commands and prints the screen.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Scripts.SWAT;

public static class Game
{
	/// <summary>
	/// Maps each clickable object to what a tap runs; Begin empties it whenever a scene is built,
	/// so only the current scene's buttons are listed or clicked.
	/// </summary>
	static Dictionary<GameObject, System.Action> taps = new Dictionary<GameObject, System.Action>();

	static void Main()
	{
		System.Console.WriteLine(Start());
		string line;
		while((line = System.Console.ReadLine()) != null)
			System.Console.WriteLine(Run(line));
	}

	// Resets the engine, fills the resource table and opens scene 0.
	public static string Start()
	{
		Engine.Reset();
		// Array order fixes the scene numbers (0 menu, 1 level select, 2 loading, 3 game), which
		// MainMenu's LoadLevel(1) and LoadLevel(2) rely on.
		Engine.Scenes = new System.Action[] { Menu, LevelSelect, LoadingScene, GameScene };
		// MainMenu plays "MianBgm" by this exact name, so a clip renamed here must be renamed
		// there too.
		foreach(string clip in new[] { "MianBgm", "GameBgm", "Hurt" })
			Engine.AddAsset("Audio/" + clip, Clip(clip));
		// Make registers every prefab object in Engine.Objects; AddAsset takes them out again, so
		// Load(0) does not destroy them and no frame runs or prints them.
		for(int i = 1; i <= 5; i++)
			Engine.AddAsset("Levels/Level " + i, Level("Level " + i, i));
		Engine.AddAsset("Challenge/Challenge", Missions(Level("Challenge", 3), 1, 30).gameObject);
		Engine.AddAsset("Survival/Survival", Missions(Level("Survival", 5), 1, 0).gameObject);
		// Load builds the menu and runs Awake; the Frame after it runs Start, such as
		// MainMenu.Start, before the first screen prints.
		Engine.Load(0);
		Engine.Frame();
		return Screen();
	}

	public static string Run(string command)
	{
		// An empty line gives one empty word and falls to the help text; doubled spaces make empty
		// words that fail to parse, so numeric turns false.
		string[] words = command.Trim().Split(' ');
		float[] numbers = new float[words.Length - 1];
		bool numeric = words.Skip(1).Select((word, i) => float.TryParse(word, out numbers[i])).All(parsed => parsed);
		// Null outside the game scene, so aim falls to the help text there.
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		KeyCode key;
		string said = string.Empty;
		int scene = Engine.Scene;
		if(words[0] == "click" && words.Length == 2)
			said = Click(words[1]);
		else if(words[0] == "aim" && numeric && numbers.Length == 3 && player != null)
			player.transform.rotation = Quaternion.LookRotation(new Vector3(numbers[0], numbers[1], numbers[2]) - player.transform.position);
		else if(words[0] == "key" && words.Length == 2 && System.Enum.TryParse(words[1], out key))
			Engine.Press(key);
		else if(words[0] == "wait" && numeric && numbers.Length == 1)
			for(float t = 1 / 30f; t < numbers[0]; t += 1 / 30f)
				Engine.Frame();
		else
			return "commands: click NAME, aim X Y Z, key Escape, wait SECONDS";
		// Every accepted command ends with a frame, which also carries out a LoadLevel queued by a
		// click.
		Engine.Frame();
		// A scene just loaded shows after its first frame.
		if(Engine.Scene != scene)
			Engine.Frame();
		return said + Screen();
	}

	// As a tap would: a disabled BoxCollider on the object or a disabled Canvas above it refuses it.
	static string Click(string name)
	{
		// Find takes a name or a path suffix such as "Page2/Level12" and only sees active objects,
		// so a button under an inactive parent answers "no button".
		GameObject button = GameObject.Find(name);
		if(button == null || !taps.ContainsKey(button))
			return "no button " + name + "\n";
		if(!Tappable(button))
			return name + " refused the tap\n";
		taps[button]();
		return string.Empty;
	}

	static bool Tappable(GameObject button)
	{
		// Walks from the button to the root: a disabled Canvas on the button or on any ancestor
		// refuses it.
		for(Transform t = button.transform; t != null; t = t.parent)
			if(t.GetComponent<Canvas>()?.enabled == false)
				return false;
		// With no BoxCollider the ?. gives null, and null != false holds, so only a present,
		// disabled collider refuses.
		return button.GetComponent<BoxCollider>()?.enabled != false;
	}

	static string Screen()
	{
		AudioSource music = AudioManager.Instance.GetComponent<AudioSource>();
		List<string> lines = new List<string> { "scene " + Engine.Scene, "music " + (music.isPlaying ? music.clip.name : "none") };
		// Lines follow the order objects were created in, so the scene builders below fix the
		// screen layout.
		foreach(GameObject go in Engine.Objects.Where(o => o.activeInHierarchy))
		{
			if(go.GetComponent<UILabel>() != null)
				lines.Add(go.name + ": " + go.GetComponent<UILabel>().text);
			if(go.name == "LifeBar_Top")
				lines.Add("life " + go.GetComponent<UISprite>().fillAmount);
			if(go.name == "Lock")
				lines.Add(go.transform.parent.name + " locked");
			// Targets print their world position and Animation clip; a car has no Animation, so
			// that part prints empty.
			if(go.GetComponent<SWAT_Status>() != null || go.GetComponent<CarStatus>() != null)
				lines.Add(go.name + " " + go.transform.position + " " + go.GetComponent<Animation>()?.playing);
			if(go.GetComponent<GunHanddle>() != null)
				lines.Add("zoom " + go.GetComponent<GunHanddle>().ZoomLevel);
		}
		// Lists taps whose objects are active and pass Tappable, the test Click applies.
		lines.Add("buttons: " + string.Join(" ", taps.Keys.Where(b => b.activeInHierarchy && Tappable(b)).Select(b => b.name)));
		lines.Add("sounds: " + string.Join(" ", Engine.Played));
		Engine.Played.Clear();
		return string.Join("\n", lines);
	}

	/// <summary>
	/// position is local to parent; active false hides the object and its children, yet it stays in
	/// Engine.Objects.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, Vector3 position = default, bool active = true)
	{
		GameObject go = new GameObject(name);
		if(parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = position;
		go.SetActive(active);
		return go;
	}

	static GameObject Button(string name, GameObject parent, System.Action tap)
	{
		GameObject button = Make(name, parent);
		taps[button] = tap;
		return button;
	}

	static UILabel Label(string name, GameObject parent, string text)
	{
		UILabel label = Make(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static AudioClip Clip(string name)
	{
		AudioClip clip = new AudioClip();
		clip.name = name;
		return clip;
	}

	// Every scene holds an AudioManager first.
	static void Begin()
	{
		taps.Clear();
		GameObject audio = Make("AudioManager");
		audio.AddComponent<AudioSource>();
		audio.AddComponent<AudioManager>();
	}

	static void Menu()
	{
		Begin();
		MainMenu menu = Make("MainMenu").AddComponent<MainMenu>();
		Button("Level", menu.gameObject, menu.ClickLevel);
		Button("Challenge", menu.gameObject, menu.ClickChallenge);
		Button("Survival", menu.gameObject, menu.ClickSurvival);
	}

	static void LevelSelect()
	{
		Begin();
		GameObject root = Make("UI Root");
		LevelUnLocker unlocker = root.AddComponent<LevelUnLocker>();
		unlocker.Page1 = Make("Page1", root, new Vector3(-8, 0, 0));
		unlocker.Page2 = Make("Page2", root, new Vector3(1280, 0, 0));
		unlocker.Page1.AddComponent<TweenPosition>().enabled = unlocker.Page2.AddComponent<TweenPosition>().enabled = false;
		for(int n = 1; n <= 20; n++)
		{
			GameObject level = Make("Level" + n, n <= 10 ? unlocker.Page1 : unlocker.Page2);
			level.AddComponent<BoxCollider>();
			GameObject num = Label("Num", level, n.ToString()).gameObject;
			// num is declared inside the loop, so each lambda holds its own label, e.g. the one
			// reading "7" for Level7.
			taps[level] = () => unlocker.GoLevel(num);
			// Every level but Level1 starts with a Lock child, which Screen reports as locked.
			if(n > 1)
				Make("Lock", level);
		}
		unlocker.NextPage = Button("Next", root, unlocker.ClickNext);
		unlocker.PreviousPage = Button("Previous", root, unlocker.ClickPrevious);
		Button("Back", root, unlocker.BackMain);
	}

	static void LoadingScene()
	{
		Begin();
		Loading loading = Make("Loading").AddComponent<Loading>();
		loading.slider = Make("Slider", loading.gameObject).AddComponent<UISlider>().transform;
		loading.percetage = Label("Percentage", loading.gameObject, "0%").transform;
		loading.Messages = new[] { "Aim for the head.", "Spare the hostages.", "Cars score too." }.Select(tip => Label("Tip", loading.gameObject, tip).gameObject).ToArray();
	}

	static void GameScene()
	{
		Begin();
		GameManager manager = Make("GameManager").AddComponent<GameManager>();
		GameObject player = Make("Player");
		player.tag = "Player";
		GunHanddle gun = player.AddComponent<GunHanddle>();
		SWAT_PlayerControler controler = player.AddComponent<SWAT_PlayerControler>();
		Make("Gun", player).AddComponent<KeepYZRotation>();
		manager.StartPos = new[] { Make("StartPos1", null, new Vector3(0, 1.6f, 0)).transform };
		manager.TipPlane = Make("TipPlane");
		Button("Start", manager.TipPlane, manager.ClickStart);
		UIInit plane = manager.GamePlane = Make("GamePlane").AddComponent<UIInit>();
		Make("LifeBar_Top", Make("Life", plane.gameObject)).AddComponent<UISprite>();
		plane.TimeLabel = Label("Time", plane.gameObject, string.Empty);
		plane.KillLabel = Label("Kill", plane.gameObject, string.Empty);
		plane.ScoreLabel = Label("Score", plane.gameObject, string.Empty);
		plane.Hurt = Make("Hurt", plane.gameObject, default, false);
		// Hidden, so Home, Restart and Next cannot be found or listed until the panel is shown.
		manager.OverPlane = Make("OverPlane", null, default, false);
		manager.OverTitle = Label("OverTitle", manager.OverPlane, string.Empty);
		manager.OverStatus = Make("OverStatus", manager.OverPlane);
		// Even indexes carry the headings, odd ones start empty: i = 4 gives "Score" (4 / 2 = 2),
		// i = 5 an empty label.
		for(int i = 0; i < 8; i++)
			Label("Status" + i, manager.OverStatus, i % 2 == 0 ? new[] { "Time", "Kills", "Score", "Best" }[i / 2] : string.Empty);
		manager.HomeButton = Button("Home", manager.OverPlane, manager.ClickHome);
		manager.RestartButton = Button("Restart", manager.OverPlane, manager.LoadCurLevel);
		manager.NextButton = Button("Next", manager.OverPlane, manager.LoadCurLevel);
		manager.MiniMap = Make("MiniMap");
		manager.GunZoom = gun.ScopeBackground = Make("GunZoom", null, default, false);
		manager.Crosshair = gun.Crosshair = Make("Crosshair");
		manager.ActionCamera = Make("ActionCamera");
		manager.HitHeroParticle = Make("HitHeroParticle").AddComponent<ParticleSystem>();
		manager.EasyTouchControlsCanvas = Make("EasyTouchControlsCanvas").AddComponent<Canvas>();
		// Shoot and Zoom sit under this Canvas, so disabling it refuses both taps.
		Button("Shoot", manager.EasyTouchControlsCanvas.gameObject, controler.Shoot);
		Button("Zoom", manager.EasyTouchControlsCanvas.gameObject, controler.Zoom);
		manager.LevelDatas = Missions(Make("SWAT_LevelData"), 5, 60);
	}

	static SWAT_LevelData Missions(GameObject go, int count, int limitTime)
	{
		SWAT_LevelData data = go.AddComponent<SWAT_LevelData>();
		// kills = min(n, 3) gives 1, 2, 3, 3, 3 and GetScore = kills * 100 + 50 gives 150, 250,
		// 350, 350, 350.
		data.Missions = Enumerable.Range(1, count).Select(n => System.Math.Min(n, 3)).Select(kills => new SWAT_LevelData.LevelMission
			{ LimitTime = limitTime, KillEnemy = kills, ShootCar = 1, GetScore = kills * 100 + 50, PlayerPos = 1 }).ToArray();
		return data;
	}

	// A level prefab: a Passive, an Active (out of range) and a None enemy, whose hp grows with the number, a
	// hostage and a car.
	static GameObject Level(string name, int number)
	{
		GameObject root = Make(name);
		AudioClip[] hit = { Clip("Hit") };
		for(int i = 0; i < 3; i++)
		{
			// Enemy1 at (-4, 0, 8), Enemy2 farther at (0, 0, 12), Enemy3 at (4, 0, 8); pattern
			// values run 2, 1, 0.
			SWAT_Enemy enemy = Target<SWAT_Enemy>("Enemy" + (i + 1), root, new Vector3(4 * i - 4, 0, i == 1 ? 12 : 8), hit);
			enemy.Pattern = (SWAT_Enemy.AttackPattern)(2 - i);
			// Level 1 gives 100 hp, Level 5 gives 300; Challenge, built as number 3, gives 200.
			enemy.hp = 50 + 50 * number;
			enemy.WalkRadius = 1;
			enemy.ShootSounds = new[] { Clip("Shoot") };
			// The head box spans y 2.0 to 2.4 and the body box from Target spans 0 to 2, so they
			// touch without overlapping.
			HitBox<SWAT_Hit_Head>(enemy.gameObject, 2.2f, new Vector3(0.4f, 0.4f, 0.4f), hit);
		}
		Target<SWAT_Hostage>("Hostage", root, new Vector3(8, 0, 8), hit).hp = 50;
		GameObject car = Make("Car", root, new Vector3(-9, 0.75f, 10));
		// Centred at y 0.75 with height 1.5, the box rests on the ground at y 0.
		car.AddComponent<BoxCollider>().size = new Vector3(3, 1.5f, 1.5f);
		// Unlike enemies, the car's hiter sits on the object holding the collider, which is where
		// GunHanddle.Shoot looks for hiters.
		car.AddComponent<Hit_Car>().Sounds = hit;
		car.AddComponent<CarStatus>();
		return root;
	}

	static T Target<T>(string name, GameObject root, Vector3 position, AudioClip[] hit) where T : SWAT_Status, new()
	{
		GameObject go = Make(name, root, position);
		go.AddComponent<Animation>();
		HitBox<SWAT_Hit_Body>(go, 1, new Vector3(0.8f, 2, 0.8f), hit);
		return go.AddComponent<T>();
	}

	static void HitBox<T>(GameObject target, float height, Vector3 size, AudioClip[] hit) where T : AS_BulletHiter, new()
	{
		T hiter = Make(typeof(T) == typeof(SWAT_Hit_Head) ? "Head" : "Body", target, new Vector3(0, height, 0)).AddComponent<T>();
		hiter.gameObject.AddComponent<BoxCollider>().size = size;
		hiter.RootObject = target;
		hiter.Sounds = hit;
	}
}
