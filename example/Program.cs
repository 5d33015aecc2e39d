// The start. It does Unity's part: it lays out the objects of each scene that is loaded, runs the
// frames and feeds the game the input of the commands read from standard input, one a line.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program {

	/// <summary>
	/// Runs before Program's first use, so the tests, which call Run and Find without Main, also
	/// get Layout hooked into the scene switch in Engine.Frame.
	/// </summary>
	static Program () {
		Engine.layout = Layout;
	}

	public static void Main () {
		string line;
		while ((line = Console.ReadLine()) != null) {
			Console.WriteLine("> " + line);
			Run(line);
		}
	}

	/// <summary>
	/// Splits into at most three words, so only the last may hold spaces, while rest is everything
	/// after the command: "load Game Over" gives "Game Over". An empty line reaches the
	/// unknown-command case; pref or set with too few words throws.
	/// </summary>
	public static void Run (string line) {
		string[] word = line.Split(' ', 3);
		string rest = line.Substring(word[0].Length).Trim();
		switch (word[0]) {
		case "pref":
			// Digits are stored as an int and other text as a string, matching what the stub's
			// GetInt and GetString accept.
			PlayerPrefs.prefs[word[1]] = int.TryParse(word[2], out int number) ? number : word[2];
			break;
		case "platform":
			Application.platform = Enum.Parse<RuntimePlatform>(rest);
			break;
		case "load":
			Application.LoadLevel(rest);
			break;
		case "wait":
			// Runs fixed 0.02-second frames, rounded to the nearest count: "wait 0.04" runs 2 and
			// "wait 1.1" runs 55, while 0.01 or less runs none.
			for (int frame = (int)Math.Round(double.Parse(rest) / 0.02); frame > 0; frame--) {
				Engine.Frame(0.02f);
			}
			break;
		case "hold":
			Input.held.Add(Enum.Parse<KeyCode>(rest));
			break;
		case "release":
			Input.held.Remove(Enum.Parse<KeyCode>(rest));
			break;
		case "click":
			// Aims at the named object and raises mouseUp for one frame only, so a raycast from
			// that point can find its collider; First throws if no object has that name.
			Input.mousePosition = GameObject.scene.Find(o => o.name == rest).transform.position;
			Input.mouseUp = true;
			Engine.Frame(0.02f);
			Input.mouseUp = false;
			break;
		case "call":
			// Runs the public parameterless method outside any frame; DoNotWrapExceptions lets the
			// method's own exception surface rather than a TargetInvocationException.
			typeof(HudCameraScript).GetMethod(rest, Type.EmptyTypes).Invoke(Find<HudCameraScript>(), BindingFlags.DoNotWrapExceptions, null, null, null);
			break;
		case "set":
			FieldInfo field = typeof(HudCameraScript).GetField(word[1]);
			// ChangeType converts the text to the field's type, as "set endPosition true" does for
			// a bool field; an unknown field name throws.
			field.SetValue(Find<HudCameraScript>(), Convert.ChangeType(word[2], field.FieldType));
			break;
		case "show":
			Show();
			break;
		default:
			Console.WriteLine("unknown command " + word[0]);
			break;
		}
	}

	/// <summary>
	/// Builds what each scene's scripts expect, in place of scene files, after Frame has cleared
	/// the old scene. Vehicles stand at x 0 and 10 with child targets tagged the way
	/// SmoothFollowCSharp looks them up.
	/// </summary>
	public static void Layout (string scene) {
		if (scene.StartsWith("Level")) {
			HudCameraScript hud = Script<HudCameraScript>();
			hud.HudCamera = new GameObject("HudCamera").AddComponent<Camera>();
			hud.Vehicels = new[] { Vehicle(hud.Vehicle1, "CameraTarget", 0), Vehicle(hud.Vehicle2, "CameraTarget1", 10) };
			hud.InSideCameras = new[] { new GameObject("InSideCamera1"), new GameObject("InSideCamera2") };
			hud.toucrace.AddComponent<TouchRace>().vehicles = hud.Vehicels;
			hud.OutSideCamera.AddComponent<SmoothFollowCSharp>();
			hud.levelStrip.AddComponent<SpriteRenderer>();
			hud.levelStrip.transform.position = new Vector3(8, 2, 0);
			hud.planefligthstrip.transform.position = new Vector3(8, 1, 0);
			hud.timeRemaning = new GameObject("timeRemaning").AddComponent<UnityEngine.UI.Text>();
			hud.lifesRemaining = new GameObject("lifesRemaining").AddComponent<UnityEngine.UI.Text>();
			hud.lifesRemaining.gameObject.AddComponent<Animation>();
			Button(hud.pauseButton, 4, 4);
			Button(hud.cameraButton, 3, 4);
		}
		if (scene == "Game Over") {
			GameObject camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			GameOver gameOver = Script<GameOver>();
			foreach (GameObject hidden in new[] { gameOver.crash, gameOver.timeUp, gameOver.levelComplete, gameOver.nextButton, gameOver.loading }) {
				hidden.SetActive(false);
			}
			foreach (GameObject text in new[] { gameOver.earningTxt, gameOver.totalEarningTxt, gameOver.timeTxt, gameOver.levelTxt }) {
				text.AddComponent<TextMesh>();
			}
			gameOver.dialog.transform.position = new Vector3(0, -5, 0);
			Button(gameOver.restartButton, -3, -3);
			Button(gameOver.mainMenuButton, 0, -3);
			Button(gameOver.nextButton, 3, -3);
			// Position is set before parent, so it becomes the offset from the dialog: this button
			// sits at (-2, -5) now and follows the dialog when it moves.
			Button(gameOver.dialogYesButton, -2, 0).parent = gameOver.dialog.transform;
			Button(gameOver.dialogfbButton, 0, 0).parent = gameOver.dialog.transform;
			Button(gameOver.dialogNoButton, 2, 0).parent = gameOver.dialog.transform;
		}
	}

	/// <summary>
	/// Each public GameObject or AudioClip field not marked HideInInspector gets a new object named
	/// after the field, which is how click and the sound logs name them; fields of other types are
	/// left for Layout.
	/// </summary>
	static T Script<T> () where T : MonoBehaviour, new() {
		T script = new GameObject(typeof(T).Name).AddComponent<T>();
		foreach (FieldInfo field in typeof(T).GetFields().Where(f => !f.IsDefined(typeof(HideInInspector)))) {
			if (field.FieldType == typeof(GameObject)) {
				field.SetValue(script, new GameObject(field.Name));
			}
			if (field.FieldType == typeof(AudioClip)) {
				field.SetValue(script, new AudioClip { name = field.Name });
			}
		}
		return script;
	}

	static GameObject Vehicle (GameObject vehicle, string targetTag, float x) {
		vehicle.AddComponent<DriveScript>();
		vehicle.AddComponent<AudioSource>().clip = new AudioClip { name = "engineClip" };
		vehicle.transform.position = new Vector3(x, 0, 0);
		GameObject target = new GameObject(vehicle.name + " " + targetTag);
		target.tag = targetTag;
		target.transform.parent = vehicle.transform;
		return vehicle;
	}

	static Transform Button (GameObject button, float x, float y) {
		button.AddComponent<Collider>();
		button.transform.position = new Vector3(x, y, 0);
		return button.transform;
	}

	/// <summary>
	/// Takes the first match in creation order, inactive objects and disabled components included,
	/// and throws when there is none.
	/// </summary>
	public static T Find<T> () where T : Component {
		return GameObject.scene.Select(o => o.GetComponent<T>()).First(c => c != null);
	}

	static void Show () {
		Console.WriteLine("scene " + Application.loadedLevelName);
		Console.WriteLine("prefs " + string.Join(" ", PlayerPrefs.prefs.Select(p => p.Key + "=" + p.Value)));
		foreach (GameObject o in GameObject.scene.Where(o => o.activeSelf)) {
			string line = o.name + " " + o.transform.position + " " + o.transform.localRotation;
			foreach (Component c in o.components.Where(c => !(c is Transform))) {
				line += " | " + c.GetType().Name + (c is Behaviour ? " enabled=" + ((Behaviour)c).enabled : "");
				foreach (FieldInfo field in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
					line += " " + field.Name + "=" + Value(field.GetValue(c));
				}
			}
			Console.WriteLine(line);
		}
	}

	/// <summary>
	/// Components print as their GameObject's name, arrays item by item, floats to two decimals and
	/// null as empty text.
	/// </summary>
	static string Value (object value) {
		if (value is Component) {
			return ((Component)value).gameObject.name;
		}
		if (value is UnityEngine.Object[]) {
			return string.Join(",", ((UnityEngine.Object[])value).Select(Value));
		}
		return value is UnityEngine.Object ? ((UnityEngine.Object)value).name : value is float ? ((float)value).ToString("0.##") : "" + value;
	}
}
