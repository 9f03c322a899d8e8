/*
 * Drives a scripted play session. The constructor resets Host and gives it the save folder and
 * scene builder, Start loads the first scene, and Run turns each text command into frames, input
 * presses, taps or a screen dump. Click tries one tap route per object in a fixed order: a
 * registered handler, a pointer-click component, either colour picker, then a reflected OnTouch or
 * touch method. Exceptions from a tap are printed, so the command stream keeps going.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions.ColorPicker;

/// <summary>
/// Does the Unity player's part: builds each scene the code loads (Scenes.cs), runs frames of 1/60 s on
/// the engine stand-in, and turns commands into touches and UI taps.
/// </summary>
public partial class Player
{
	const float frame = 1f / 60f;
	readonly HashSet<string> cohort;
	readonly Dictionary<GameObject, Action<string>> handlers = new Dictionary<GameObject, Action<string>>();
	readonly Dictionary<string, Material> materials = new Dictionary<string, Material>();
	readonly Dictionary<string, TMP_FontAsset> fonts = new Dictionary<string, TMP_FontAsset>();

	public Player(IEnumerable<string> abFlags, string saveDir = null)
	{
		// Copied into a set, so a flag given twice counts once.
		cohort = new HashSet<string>(abFlags);
		Host.Reset();
		Host.DataPath = saveDir;
		Host.SceneBuilder = Build;
	}

	/// <summary>Loads the first scene; a later one first gets sZero's kept objects, as if started there.</summary>
	public void Start(string scene)
	{
		// A scene other than sZero gets "kept" loaded and one frame run first, so those objects
		// exist before the target scene loads.
		if (scene != "sZero")
		{
			Host.LoadScene("kept");
			Host.Frame(frame);
		}
		Host.LoadScene(scene);
	}

	public void Run(string line)
	{
		// At most three parts, and the third keeps its spaces: "click Name a b" passes "a b" as
		// the value.
		string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		switch (words[0])
		{
			// A wait whose number does not parse falls through to the unknown-command message.
			case "wait" when words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float s):
				Wait(s);
				break;
			case "press": Input.Press(); break;
			case "release": Input.Release(); break;
			case "click" when words.Length > 1: Click(words[1], words.Length > 2 ? words[2] : null); break;
			case "show": foreach (string l in Show()) Host.Print(l); break;
			default: Host.Print("unknown command: " + line.Trim()); break;
		}
	}

	public void Wait(float seconds)
	{
		// The 0.001 stops float error adding a frame: 0.5 s gives ceil(29.999) = 30 frames, and
		// 0.3 s gives 18. Zero or negative seconds run no frames.
		for (int i = Mathf.CeilToInt(seconds / frame - 0.001f); i > 0; i--) Host.Frame(frame);
	}

	/// <summary>The screen: the scene's name and every active text.</summary>
	public List<string> Show()
	{
		List<string> lines = new List<string> { "scene: " + Host.SceneName };
		// Disabled or empty texts are skipped, and newlines are escaped so each text prints as one
		// line.
		foreach (TMP_Text t in UnityEngine.Object.FindObjectsOfType<TMP_Text>())
			if (t.enabled && !string.IsNullOrEmpty(t.text)) lines.Add(t.name + ": " + t.text.Replace("\n", "\\n"));
		return lines;
	}

	/// <summary>What the event system does when the user taps the UI object name.</summary>
	public void Click(string name, string value = null)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) { Host.Print("click: no active object named " + name); return; }
		Button button = go.GetComponent<Button>();
		// Only a disabled Button blocks the tap; an object with no Button goes on.
		if (button != null && !button.enabled) { Host.Print("click: " + name + " is not interactable"); return; }
		try
		{
			if (handlers.TryGetValue(go, out Action<string> handler)) handler(value);
			else if (go.GetComponent<IPointerClickHandler>() is IPointerClickHandler clicked)
			{
				// The value is the tap's x; without one it taps the screen centre.
				float x = value != null ? float.Parse(value, CultureInfo.InvariantCulture) : Screen.width / 2f;
				Input.mousePosition = new Vector3(x, Screen.height / 2f, 0);
				PointerEventData data = new PointerEventData { position = Input.mousePosition };
				(clicked as IPointerDownHandler)?.OnPointerDown(data);
				clicked.OnPointerClick(data);
				(clicked as IPointerUpHandler)?.OnPointerUp(data);
				// The pointer goes back to the centre so later commands don't see the tapped x.
				Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
			}
			else if (go.GetComponent<CUIColorPicker>() is CUIColorPicker cui) cui.Color = ParseColor(value);
			else if (go.GetComponent<ColorPickerControl>() is ColorPickerControl picker) picker.CurrentColor = ParseColor(value);
			else if (!Touch(go)) Host.Print("click: nothing to tap on " + name);
		}
		catch (Exception ex) { Host.Print(ex.GetType().Name + ": " + ex.Message); }
	}

	/// <summary>A button's listener: the OnTouch or touch method of a script on the same object.</summary>
	static bool Touch(GameObject go)
	{
		foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
		{
			// OnTouch wins over touch, and the first component that has either is the one used.
			MethodInfo m = b.GetType().GetMethod("OnTouch") ?? b.GetType().GetMethod("touch");
			if (m == null) continue;
			try { m.Invoke(b, null); }
			catch (TargetInvocationException ex) { Host.Print(ex.InnerException.GetType().Name + ": " + ex.InnerException.Message); }
			// Returns true even when the call threw, so "nothing to tap" means only that no method
			// was found.
			return true;
		}
		return false;
	}

	static Color ParseColor(string hex)
	{
		// A null value means white. "#FF000080" gives red 1, green 0, blue 0 and alpha 128/255;
		// with six digits alpha is 1.
		hex = (hex ?? "#FFFFFF").TrimStart('#');
		Func<int, float> at = i => int.Parse(hex.Substring(i, 2), NumberStyles.HexNumber) / 255f;
		return new Color(at(0), at(2), at(4), hex.Length >= 8 ? at(6) : 1f);
	}
}
