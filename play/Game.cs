/*
 * Runs the game without a window for tests and Program. Start resets the engine host, points
 * PlayerPrefs at a file, seeds Random, registers both scene builders and steps frames until the
 * title shows. Execute then turns one typed line into simulated input, messages or reflection
 * calls, usually steps one frame, and writes one result line. Any exception from a command is
 * written as an "error:" line, so a script keeps going, and only quit makes Execute return false.
 * Show prints the controller state, the road ahead during a run and every visible label.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

// What the tests and Program share: start the game at its title, then play typed commands.
public static class Game
{
	/// <summary>
	/// Numbers are parsed and formatted with the invariant culture, so "0.5" reads as a half on any
	/// host and Show's output matches across machines.
	/// </summary>
	static readonly CultureInfo _inv = CultureInfo.InvariantCulture;
	/// <summary>
	/// Show prints its road line only in these states: playing, plus the pause, countdown, question
	/// and continue states.
	/// </summary>
	static readonly GameController.gameState[] _runStates = { GameController.gameState.playing, GameController.gameState.pauseMenu,
		GameController.gameState.resumeCountDown, GameController.gameState.askQAQuestion, GameController.gameState.askForContinue };

	/// <summary>
	/// The host is reset and the prefs file and seed are set before any scene is built, so a given
	/// file and seed give the same start each time. Both builders are registered first because the
	/// title appears only after the Game scene has been built too.
	/// </summary>
	public static void Start(string prefsFile, int seed)
	{
		EngineHost.Reset();
		PlayerPrefs.FilePath = prefsFile;
		UnityEngine.Random.seed = seed;
		EngineHost.RegisterScene(InitScene.Name, InitScene.Build);
		EngineHost.RegisterScene(InitScene.GameSceneName, GameScene.Build);
		Application.LoadLevel(InitScene.Name);
		// Allows up to 600 frames to reach the title. gc stays null until the game scene's
		// GameController exists, and the player must also be initialised; if neither happens in
		// time the method throws.
		for (int i = 0; i < 600; i++)
		{
			EngineHost.Step();
			GameController gc = GameController.GetInstance();
			if (gc != null && gc.playerInitialised && gc.currentGameState == GameController.gameState.startMenu)
				return;
		}
		throw new InvalidOperationException("the title did not show");
	}

	public static bool Execute(string commandLine, TextWriter output)
	{
		// Splits on whitespace into at most three words, so the last word keeps its spaces: "send
		// Ball Kick 3" gives send, Ball and "Kick 3". A blank line, or one whose first word starts
		// with #, is skipped and counts as success.
		string[] words = commandLine.Trim().Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
			return true;
		string cmd = words[0].ToLowerInvariant();
		string a1 = words.Length > 1 ? words[1] : null;
		string a2 = words.Length > 2 ? words[2] : null;
		try
		{
			switch (cmd)
			{
			case "quit":
				return false;
			case "wait":
				EngineHost.Run(float.Parse(a1, _inv));
				output.WriteLine("waited " + a1 + " s");
				break;
			case "click":
				Click(Need(a1));
				output.WriteLine("clicked " + a1);
				break;
			case "press":
				// Sends only the OnPress half of a tap, so a script can hold a button with true
				// and release it later with false. Unlike click, it does not check the collider.
				Need(a1).SendMessage("OnPress", bool.Parse(a2), SendMessageOptions.DontRequireReceiver);
				EngineHost.Step();
				output.WriteLine("pressed " + a1 + " " + a2);
				break;
			case "slider":
				Need<UISlider>(a1).sliderValue = float.Parse(a2, _inv);
				EngineHost.Step();
				output.WriteLine("slider " + a1 + " = " + a2);
				break;
			case "check":
				Need<UICheckbox>(a1).isChecked = bool.Parse(a2);
				EngineHost.Step();
				output.WriteLine("checkbox " + a1 + " = " + a2);
				break;
			case "key":
				Input.PressKey(ParseKey(a1));
				EngineHost.Step();
				output.WriteLine("key " + a1);
				break;
			case "swipe":
				Swipe(a1);
				output.WriteLine("swiped " + a1);
				break;
			case "tilt":
				// Changes only the x axis of the accelerometer and steps no frame, so the new tilt
				// is first seen by the next command that runs the engine.
				Vector3 acc = Input.acceleration;
				Input.acceleration = new Vector3(float.Parse(a1, _inv), acc.y, acc.z);
				output.WriteLine("tilt " + a1);
				break;
			case "send":
				Send(Need(a1), a2, output);
				break;
			case "menu":
				ContextMenuItem(Need(a1), a2, output);
				break;
			case "pause":
				EngineHost.Pause(bool.Parse(a1));
				EngineHost.Step();
				output.WriteLine("paused " + a1);
				break;
			case "gui":
				// Takes the raw line after the three letters of "gui" rather than words[1], so a
				// caption with spaces survives: "gui Play Again" presses "Play Again".
				string text = commandLine.Trim().Substring(3).Trim();
				GUI.Press(text);
				EngineHost.Step();
				output.WriteLine("pressed gui button " + text);
				break;
			case "show":
				Show(output);
				break;
			default:
				output.WriteLine("error: unknown command " + words[0]);
				break;
			}
		}
		catch (Exception e)
		{
			// Reflection invokes, such as the one behind the menu command, wrap the thrown
			// exception in TargetInvocationException. The inner message is printed instead, so the
			// real cause shows.
			output.WriteLine("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException.Message : e.Message));
		}
		return true;
	}

	public static GameObject Find(string name)
	{
		foreach (GameObject go in EngineHost.AllObjects())
		{
			if (go.name == name && go.activeInHierarchy)
				return go;
		}
		return null;
	}

	/// <summary>
	/// Formats one road cell for Show. L and T tiles list their exits joined by |. Other cells show
	/// their type followed by +bomb, +POWERUPTYPE and +Stamina for what they carry, so a cell with
	/// a bomb and a Magnet reads TYPE+bomb+Magnet.
	/// </summary>
	static string Cell(RoadCell cell)
	{
		if (cell.type == RoadCell.cellType.L_Tile || cell.type == RoadCell.cellType.T_Tile)
			return cell.type + "(" + string.Join("|", cell.exits) + ")";
		return cell.type + (cell.bombObject != null ? "+bomb" : "") + (cell.powerupType != PowerupsController.PowerupType.NONE ? "+" + cell.powerupType : "") + (cell.staminaObject != null ? "+Stamina" : "");
	}

	static GameObject Need(string name)
	{
		if (name == null)
			throw new ArgumentException("a name is missing");
		GameObject go = Find(name);
		if (go == null)
			throw new ArgumentException("no active object named " + name);
		return go;
	}

	static T Need<T>(string name) where T : Component
	{
		T c = Need(name).GetComponent<T>();
		if (c == null)
			throw new ArgumentException(name + " has no " + typeof(T).Name);
		return c;
	}

	/// <summary>
	/// Simulates a tap in two ways. First it sends NGUI messages to the object itself. Then, when a
	/// main camera exists, it presses and releases the mouse at the object's screen position for
	/// code that polls Input. The mouse part runs even when a disabled collider blocks the
	/// messages, and a missing collider counts as tappable.
	/// </summary>
	public static void Click(GameObject go)
	{
		// NGUI reaches a button through its collider: a disabled one takes no tap
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null || box.enabled)
		{
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
		if (Camera.main != null)
		{
			Input.mousePosition = Camera.main.WorldToScreenPoint(go.transform.position);
			Input.PressMouse(true);
			Input.PressMouse(false);
		}
		EngineHost.Step();
	}

	static KeyCode ParseKey(string name)
	{
		KeyCode k;
		if (Enum.TryParse(name, true, out k))
			return k;
		throw new ArgumentException("no key named " + name);
	}

	/// <summary>
	/// Presses at the screen centre and steps a frame, then releases 200 pixels away and steps
	/// again, so input code sees the press and the release at different positions. Direction names
	/// are case-sensitive.
	/// </summary>
	static void Swipe(string dir)
	{
		Vector3 move;
		switch (dir)
		{
		case "left": move = new Vector3(-200, 0, 0); break;
		case "right": move = new Vector3(200, 0, 0); break;
		case "up": move = new Vector3(0, 200, 0); break;
		case "down": move = new Vector3(0, -200, 0); break;
		default: throw new ArgumentException("swipe left, right, up or down");
		}
		Vector3 centre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
		Input.mousePosition = centre;
		Input.PressMouse(true);
		EngineHost.Step();
		Input.mousePosition = centre + move;
		Input.PressMouse(false);
		EngineHost.Step();
	}

	/// <summary>
	/// Picks the first method named METHOD on any component whose parameter count fits: no
	/// parameters without an argument, one with it. The argument is converted to that parameter's
	/// type and delivered by SendMessage, which reaches every component on the object that has the
	/// method name, not just the one found. If no method fits, the error names the object.
	/// </summary>
	static void Send(GameObject go, string rest, TextWriter output)
	{
		if (rest == null)
			throw new ArgumentException("send NAME METHOD [ARG]");
		string[] parts = rest.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
		string method = parts[0];
		string arg = parts.Length > 1 ? parts[1] : null;
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
		{
			foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (m.Name != method)
					continue;
				ParameterInfo[] ps = m.GetParameters();
				if (arg == null && ps.Length == 0)
					go.SendMessage(method, SendMessageOptions.DontRequireReceiver);
				else if (arg != null && ps.Length == 1)
					go.SendMessage(method, Convert(arg, ps[0].ParameterType), SendMessageOptions.DontRequireReceiver);
				else
					continue;
				EngineHost.Step();
				output.WriteLine("sent " + method + (arg != null ? " " + arg : "") + " to " + go.name);
				return;
			}
		}
		throw new ArgumentException(go.name + " has no method " + method + (arg != null ? " taking one argument" : ""));
	}

	/// <summary>
	/// A string passes through unchanged, bool expects true or false, and enum names match ignoring
	/// case. Anything else goes through ChangeType with the invariant culture, so "2.5" becomes
	/// 2.5f for a float parameter.
	/// </summary>
	static object Convert(string arg, Type type)
	{
		if (type == typeof(string))
			return arg;
		if (type == typeof(bool))
			return bool.Parse(arg);
		if (type.IsEnum)
			return Enum.Parse(type, arg, true);
		return System.Convert.ChangeType(arg, type, _inv);
	}

	/// <summary>
	/// Runs the first method whose ContextMenu item text equals the given text exactly; the text
	/// may contain spaces because it is the rest of the line. The method is invoked directly on
	/// that component, and unlike the other commands no frame is stepped.
	/// </summary>
	static void ContextMenuItem(GameObject go, string item, TextWriter output)
	{
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
		{
			foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				ContextMenuAttribute cm = (ContextMenuAttribute)Attribute.GetCustomAttribute(m, typeof(ContextMenuAttribute));
				if (cm == null || cm.menuItem != item)
					continue;
				m.Invoke(mb, null);
				output.WriteLine("ran menu " + item + " on " + go.name);
				return;
			}
		}
		throw new ArgumentException(go.name + " has no menu item " + item);
	}

	public static void Show(TextWriter output)
	{
		GameController gc = GameController.GetInstance();
		MenuController mc = MenuController.GetInstance();
		if (gc == null)
		{
			output.WriteLine("no game scene");
			return;
		}
		output.WriteLine("state: " + gc.currentGameState);
		output.WriteLine("views: " + (mc != null ? string.Join(", ", mc.views) : "") + " (top " + (mc != null ? mc.GetTopView().ToString() : "") + ")");
		output.WriteLine("lives: " + gc.lifeLeft + "  score: " + gc.currentScore + "  coins: " + gc.currentCoins
			+ "  distance: " + (gc.playerHolder != null ? gc.playerHolder.GetComponent<PlayerMovement>().distanceTravelled : 0)
			+ "  energy: " + PlayerData.energy + (gc.checkStamina ? "  stamina: " + gc._CurrentStamina.ToString("0.0", _inv) : ""));
		output.WriteLine("saved coins: " + PlayerData.currency + "  gems: " + PlayerData.gems);
		PlayerMovement pm = gc.playerHolder != null ? gc.playerHolder.GetComponent<PlayerMovement>() : null;
		if (pm != null && pm.currentCell != null && Array.IndexOf(_runStates, gc.currentGameState) >= 0)
		{
			string road = "road: " + Cell(pm.currentCell) + " at " + pm.cellProgress.ToString("0.00", _inv) + " heading " + pm.currentDirection + ", tilt " + pm.tilt.ToString("0.00", _inv) + "; ahead";
			RoadCell cell = pm.currentCell;
			// Walks at most four cells ahead. The first step follows the player's pending
			// direction and later steps take each cell's first exit. It never steps out of a T
			// tile, so a player standing on one gets no cells ahead, and it ends early when
			// getNext returns null.
			for (int i = 0; i < 4 && cell.type != RoadCell.cellType.T_Tile && (cell = cell.getNext(i == 0 ? pm.pendingDirection : cell.exits[0])) != null; i++)
				road += " " + Cell(cell);
			output.WriteLine(road);
		}
		// Collects every enabled, non-empty label on an active object. The list is sorted
		// ordinally so it is stable from run to run, and line breaks become " / " so each label
		// stays on one line.
		List<string> labels = new List<string>();
		foreach (GameObject go in EngineHost.AllObjects())
		{
			if (!go.activeInHierarchy)
				continue;
			foreach (UILabel label in go.GetComponents<UILabel>())
			{
				if (label.enabled && label.text.Length > 0)
					labels.Add(go.name + ": " + label.text.Replace("\n", " / "));
			}
		}
		labels.Sort(StringComparer.Ordinal);
		foreach (string l in labels)
			output.WriteLine("  " + l);
	}
}
