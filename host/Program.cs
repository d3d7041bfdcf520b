// The start: does the engine's part and no more. It starts the game server's stand-in, registers the
// scene and prefab tables (Assets.cs: the stand-in for the engine's scene and prefab assets), loads the first scene
// and runs the player loop, taking touches from standard input:
//   tap NAME[#N]              OnClick to the active object NAME, as NGUI's UICamera delivers a touch (NAME#N: the Nth
//                             active object of that name, in the order they were made; NAME alone is the first)
//   call CLASS.METHOD [ARG]   that handler on the live component, as a button's EventDelegate would call it
//   type NAME TEXT            TEXT into the active input NAME, as the device's keyboard gives it
//   gui TEXT                  a touch on the OnGUI button drawn with that text: the next frame's OnGUI pass answers it, once
//   frames N                  runs N frames (1/30 s of real time each, so that the server's replies come in as they would)
//   quit                      ends the run (so does the end of the input)
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Program
{
	static string scene;

	public static void Main(string[] args)
	{
		GameServer server = Start(args.Length > 0 ? args[0] : "gamedata", args.Length > 1 ? args[1] : "Thief");
		string line;
		while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
			Command(line);
		server.Stop();
	}

	/// Starts the server's stand-in (its users kept in the data folder), points the game at it, registers
	/// the tables and loads the first scene; title: the title's build to run ("Thief", "Money" or "Detect", see Title).
	public static GameServer Start(string dataPath, string title = "Thief")
	{
		Application.persistentDataPath = Path.GetFullPath(dataPath);
		GameServer server = GameServer.Start(0, null, Path.Combine(Application.persistentDataPath, "server.json"), title);
		C.ServerUrl = server.Url;
		RegisterTables();
		Application.LoadLevel("Opening");
		Frames(1);
		if (title != "Thief") Title(title);
		return server;
	}

	public static void Command(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		string arg = w.Length > 1 ? w[1].Trim() : null;
		switch (w[0])
		{
		case "frames": Frames(int.Parse(arg)); break;
		case "tap": Tap(arg); break;
		case "call": Call(arg); break;
		case "gui": Gui(arg); break;
		case "type": TypeText(arg); break;
		case "quit": EngineLoop.QuitRequested = true; break;
		default: Console.WriteLine("unknown command: " + line); break;
		}
	}

	/// Runs frames at the engine's pace, printing each scene change.
	public static void Frames(int n)
	{
		for (int i = 0; i < n && !EngineLoop.QuitRequested; i++)
		{
			DateTime next = DateTime.UtcNow.AddSeconds(EngineLoop.FrameTime);
			EngineLoop.RunFrame();
			TimeSpan rest = next - DateTime.UtcNow;
			if (rest > TimeSpan.Zero) System.Threading.Thread.Sleep(rest);
			if (scene != Application.loadedLevelName)
			{
				scene = Application.loadedLevelName;
				Console.WriteLine("scene: " + scene);
			}
		}
	}

	static void Tap(string name)
	{
		int hash = name.LastIndexOf('#'), n;
		if (hash < 0 || !int.TryParse(name.Substring(hash + 1), out n)) { hash = name.Length; n = 1; }
		GameObject go = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name.Substring(0, hash) && g.activeInHierarchy).Skip(n - 1).FirstOrDefault();
		if (go == null) { Console.WriteLine("tap: no active object " + name); return; }
		UICamera.currentTouch = new UICamera.MouseOrTouch { current = go, pressed = go };
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		UICamera.currentTouch = null;
	}

	static void TypeText(string arg)
	{
		string[] w = arg.Split(new[] { ' ' }, 2);
		UIInput input = Object.FindObjectsOfType<UIInput>().FirstOrDefault(i => i.name == w[0] && i.gameObject.activeInHierarchy);
		if (input == null) { Console.WriteLine("type: no active input " + w[0]); return; }
		input.value = w.Length > 1 ? w[1] : "";
	}

	static void Gui(string text)
	{
		GUI.Press(text);
		Frames(1);
		if (!GUI.Taken) Console.WriteLine("gui: no button " + text);
	}

	static void Call(string arg)
	{
		string[] w = arg.Split(new[] { ' ' }, 2);
		int dot = w[0].LastIndexOf('.');
		Type type = typeof(C).Assembly.GetType(w[0].Substring(0, dot));
		Object target = type == null ? null : Object.FindObjectOfType(type);
		MethodInfo m = type == null ? null : type.GetMethod(w[0].Substring(dot + 1), BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
		if (target == null || m == null) { Console.WriteLine("call: no live " + w[0]); return; }
		ParameterInfo[] ps = m.GetParameters();
		object[] values = ps.Length == 0 ? null : new[] { Convert.ChangeType(w.Length > 1 ? w[1] : null, ps[0].ParameterType) };
		try { m.Invoke(target, values); }
		catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }	// as the engine logs a handler's exception
	}

	/// Each title is its own build of the same scripts. This one is the thief's (USE_THIEF; its GameManager's
	/// csGameInfo holds StoryInfoThief and ItemInfoThief, its TopPage prefab is csTopThiefTopPage); "Money" and
	/// "Detect" give the GameManager's game info and the TopPage and ReadyStoryPage prefabs as those titles' builds hold them
	/// (the ready page's button starts the story); the money build's story page holds its story menu, and its top page's
	/// start-point popup is the money one.
	static void Title(string title)
	{
		bool money = title == "Money";
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/TopPage", money ? typeof(csTopMoneyTopPage) : typeof(csTopDetectTopPage), TopPage);
		EngineLoop.RegisterPrefab("Project/Thief/Prefabs/ReadyStory/ReadyStoryPage", typeof(csReadyStoryMoneyPage), go =>
			Field<Transform>(go, "_objBtn").gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(go.GetComponent<csReadyStoryMoneyPage>(), "OnMoveStory")));
		if (money) EngineLoop.RegisterPrefab("Project/Thief/Prefabs/Story/StoryUserStatusView", null, go => { StoryPage(go); MoneyStoryPage(go); });
		if (money) EngineLoop.RegisterPrefab("Project/Thief/Prefabs/TopPage/SelectStartPointPopup", typeof(csTopMoneySelectStartPointPopup));
		csGameInfo info = C.GM().GameInfo;
		Set(info, "_currentStoryInfo", money ? new StoryInfoMoney() : (StoryInfo)new StoryInfoDetect());
		Set(info, "_itemInfo", money ? new ItemInfo() : new ItemInfoDetect());
	}
}
