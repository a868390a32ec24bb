// The host's part, which Unity and the scene would play: it builds the race level with every field
// wired as the scene holds it, then plays it from typed lines (see README.md).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnitySampleAssets.Vehicles.Car;

public static class Host
{
	/// <summary>
	/// Plays commands from standard input until it closes.
	/// </summary>
	static void Main()
	{
		Run(Console.In);
	}

	/// <summary>Loads the race level, then plays each line until the input ends.</summary>
	public static void Run(TextReader input)
	{
		// The main menu's scene is not in this project, so it loads empty.
		Engine.Levels = new[] { "MainMenu", "Race" };
		// Engine.Load clears every object first, so any other index, the menu's 0 included, leaves
		// an empty scene.
		Engine.Build = level => { if (level == 1) BuildRace(); };
		// Load builds the level, then runs Awake and Start on the active scripts before the first
		// command is read.
		Application.LoadLevel(1);
		for (string line; (line = input.ReadLine()) != null; )
			Do(line);
	}

	/// <summary>
	/// Runs one command. Too few words, an unknown key name or a path that Find cannot resolve
	/// throws instead of being skipped.
	/// </summary>
	public static void Do(string line)
	{
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines whose first word starts with # are ignored.
		if (words.Length == 0 || words[0].StartsWith("#"))
			return;
		switch (words[0])
		{
			case "wait":
				// Engine.Run rounds to whole frames of 1/64 s, so 3.5 runs 224 frames and 0.02
				// runs one.
				Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "key":
				// Input.Down is cleared after each frame, so the key is down only in the first
				// frame of the next wait.
				Input.Down.Add(Enum.Parse<KeyCode>(words[1]));
				break;
			case "set":
				// Every component with a public field of that name gets the value, and the rest
				// are skipped. Convert.ChangeType turns text such as "true" into the field's type.
				foreach (Component c in GameObject.Find(words[1]).components)
				{
					var field = c.GetType().GetField(words[2]);
					if (field != null)
						field.SetValue(c, Convert.ChangeType(words[3], field.FieldType, CultureInfo.InvariantCulture));
				}
				break;
			case "show":
				Show(GameObject.Find(words[1]));
				break;
			default:
				// A button's click or press, or a trigger with the collider of the object at that path.
				object value = null;
				// "true" or "false" becomes a bool, and any other third word is a path whose
				// Collider is passed. Engine.Call drops the value for methods without parameters.
				// An object inactive in its hierarchy ignores the message.
				if (words.Length > 2)
					value = bool.TryParse(words[2], out bool down) ? down : GameObject.Find(words[2]).GetComponent<Collider>();
				GameObject.Find(words[0]).SendMessage(words[1], value);
				break;
		}
	}

	/// <summary>
	/// After the line with the transform, prints the public fields of each other component.
	/// </summary>
	static void Show(GameObject go)
	{
		Transform t = go.transform;
		Console.WriteLine("{0} active={1} position={2} rotation={3} scale={4}", go.name, go.activeSelf, t.localPosition, t.localEulerAngles, t.localScale);
		foreach (Component c in go.components.Where(c => c != t))
			Console.WriteLine("  " + c.GetType().Name + string.Concat(c.GetType().GetFields().Select(f => " " + f.Name + "=" + Text(f.GetValue(c)))));
	}

	/// <summary>
	/// Unity objects print by name, so references between objects never recurse. Arrays print like
	/// [Red,Blue], and null prints empty.
	/// </summary>
	static string Text(object value)
	{
		if (value is UnityEngine.Object o)
			return o.name;
		if (value is Array a)
			return "[" + string.Join(",", a.Cast<object>().Select(Text)) + "]";
		return Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	static GameObject Make(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.SetActive(active);
		return go;
	}

	static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new()
	{
		return Make(name, parent, active).AddComponent<T>();
	}

	/// <summary>
	/// The names form the paths that commands use. The root Score and WinPanel/Score don't clash
	/// because Find matches only roots for the first name.
	/// </summary>
	static void BuildRace()
	{
		GameManager gm = Add<GameManager>("GameManager");
		GameTimer gt = Add<GameTimer>("GameTimer");
		gm.GT = gt;
		gt.GM = gm;
		gt.TotalCPs = 3;
		gm.CarsToDisplay = new[] { Car("Car0"), Car("Car1") };
		Transform enemy = Make("Enemy").transform;
		gm.EnemyCarsToDisplay = new[] { Add<Collider>("A0", enemy, false).gameObject, Add<Collider>("A1", enemy, false).gameObject };
		gm.EnemyCarsToDisplay2 = new[] { Add<Collider>("B0", enemy, false).gameObject, Add<Collider>("B1", enemy, false).gameObject };
		gm.TotalEnemies = 4;
		Transform points = Make("CheckPoints").transform;
		// Only checkpoint 1 starts active. Each one gets a collider and two children: 0, which is
		// active, and 1, which is inactive.
		for (int i = 1; i <= gt.TotalCPs; i++)
		{
			CheckPoints point = Add<CheckPoints>("" + i, points, i == 1);
			point.GT = gt;
			point.gameObject.AddComponent<Collider>();
			Make("0", point.transform);
			Make("1", point.transform, false);
		}
		Transform markers = Make("Markers").transform;
		gt.M = new[] { Make("0", markers).transform, Make("1", markers).transform };

		ParticleManagement skids = Add<ParticleManagement>("Skids");
		skids.Turning = Add<ParticleSystem>("Turning", skids.transform);
		skids.Braking = Add<ParticleSystem>("Braking", skids.transform);
		gm.HudElements = new[] { "Race", "Break", "Left", "Right", "Pause" }.Select(n => Add<UIButton>(n).gameObject).ToArray();
		// Pause gets no InputButtons.
		foreach (GameObject button in gm.HudElements.Take(4))
		{
			InputButtons input = button.AddComponent<InputButtons>();
			input.GM = gm;
			input.PM = skids;
		}
		gm.pause = Add<UIPanel>("PausePanel", null, false);
		gm.HelpPanel = Add<UIPanel>("HelpPanel", null, false);
		gm.LoseGame = Add<UIPanel>("LosePanel", null, false);
		gt.FinalL = Add<UILabel>("Final", gm.LoseGame.transform);
		gm.Wingame = Add<UIPanel>("WinPanel", null, false);
		gt.ScoreWin = Add<UILabel>("Score", gm.Wingame.transform);
		gt.ScoreBestWin = Add<UILabel>("BestScore", gm.Wingame.transform);
		gt.TimerWin = Add<UILabel>("Time", gm.Wingame.transform);
		gt.TimerBestWin = Add<UILabel>("BestTime", gm.Wingame.transform);
		gm.MainScore = Add<UILabel>("MainScore");
		gt.ScoreLabel = Add<UILabel>("Score");
		gt.CountDownLabel = Add<UILabel>("CountDown");
		gt.CurrentTimeLabel = Add<UILabel>("Time");
		gt.EB = Add<EnergyBar>("EnergyBar");
		// Sounds plays through the AudioSource on its own object, so each Sounds object gets one.
		gm.S = MakeSounds("Sounds");
		gt.S = MakeSounds("CountdownSounds");
		gm.BlastParticles = Make("Blast", null, false);
		CrossPromotion promo = Add<CrossPromotion>("Promo");
		promo.Pic = Make("Pic", promo.transform);
		Add<ApplovinAds>("Ads");
	}

	// A player car: inactive until GameManager activates the selected one; its child "Car" drives.
	static GameObject Car(string name)
	{
		// Only the root starts inactive, so activating it activates the whole car.
		GameObject root = Make(name, null, false);
		GameObject car = Make("Car", root.transform);
		car.AddComponent<Rigidbody>();
		car.AddComponent<Collider>();
		car.AddComponent<Renderer>();
		car.AddComponent<CarUserControl>();
		carAddons looks = car.AddComponent<carAddons>();
		looks.car = car;
		looks.ChassisMaterials = new[] { new Material { name = "Red" }, new Material { name = "Blue" } };
		looks.AddonFront = Parts("Front", car);
		looks.AddonMiddle = Parts("Middle", car);
		looks.AddonBack = Parts("Back", car);
		looks.WheelFront = Parts("WheelFront", car);
		looks.WheelBack = Parts("WheelBack", car);
		looks.changeParticle = Add<ParticleSystem>("Change", car.transform);
		looks.flashParticle = Add<ParticleSystem>("Flash", car.transform);
		// Mat indexes ChassisMaterials, and the other fields index the arrays from Parts. The
		// tests expect -1 to show no part in that slot.
		looks.Theme = new[]
		{
			new carTheme { Mat = 0, aFront = 0, aMiddle = -1, aBack = 0, wheelF = 0, wheelB = 0 },
			new carTheme { Mat = 1, aFront = 1, aMiddle = 1, aBack = -1, wheelF = 1, wheelB = 1 }
		};
		return root;
	}

	static GameObject[] Parts(string slot, GameObject car)
	{
		// Gives each slot two renderer children, named after the slot plus 0 and 1.
		return new[] { Add<Renderer>(slot + "0", car.transform).gameObject, Add<Renderer>(slot + "1", car.transform).gameObject };
	}

	static Sounds MakeSounds(string name)
	{
		Sounds sounds = Add<Sounds>(name);
		sounds.gameObject.AddComponent<AudioSource>();
		sounds.Tick = new AudioClip { name = "tick" };
		sounds.Go = new AudioClip { name = "go" };
		sounds.Lose = new AudioClip { name = "lose" };
		return sounds;
	}
}
