// The engine host's part: starts the engine stand-in with the scene table, runs its frame loop and
// turns input commands (in place of touches and the screen) into engine calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

public class Host
{
	readonly TextWriter output;
	int toastsShown;
	int popupsShown;

	public bool Finished { get { return Engine.QuitRequested; } }

	public Host(TextWriter output)
	{
		this.output = output;
	}

	/// Starts the game: the first scene (or the scene named), then its first frame.
	public void Start(string dataDir = null, string firstScene = null)
	{
		Engine.Reset(dataDir);
		SceneTable.Register();
		Engine.LoadScene(firstScene ?? SceneTable.FirstScene);
		Engine.Step();
	}

	/// Runs one command line; returns false for an unknown command.
	public bool Execute(string line)
	{
		line = line.Trim();
		if( line.Length == 0 || line.StartsWith("#") ) return true;
		int space = line.IndexOf(' ');
		string command = space < 0 ? line : line.Substring(0, space);
		string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
		switch( command )
		{
			case "click": Click(rest); break;
			case "type": Type(rest); break;
			case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest)); Engine.Step(); break;
			case "wait": Engine.Run(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)); break;
			case "show": Show(rest); break;
			case "quit": Quit(); break;
			default: output.WriteLine("unknown command: " + command); return false;
		}
		return true;
	}

	bool quitDone;

	/// Ends the run as the device does: OnApplicationQuit, prefs saved (once).
	public void Quit()
	{
		if( quitDone ) return;
		quitDone = true;
		Engine.Quit();
		Engine.QuitRequested = true;
	}

	/// Touches the object at path: OnClick() to it, then OnClick(GameObject) to the nearest parent
	/// whose behaviour takes it, as the scene's ClickEventReceiver would. A path that names no
	/// object is taken as the text of an IMGUI button.
	public void Click(string path)
	{
		GameObject target = Find(path);
		if( target == null )
		{
			if( !Engine.LiveObjects().Any(g => g != null && g.name == path.Split('/')[0]) )
			{
				Engine.ClickGui(path);
				Engine.Step();
			}
			return;
		}
		// A button whose collider is switched off takes no touch.
		if( target.GetComponents<BoxCollider2D>().Any(c => !c.enabled) )
		{
			output.WriteLine("not touchable: " + path);
			return;
		}
		OnMain(() =>
		{
			target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			// A button linked to its receiver (ClickEventReceiver) has had its click passed on.
			if( target.GetComponents<ClickEventReceiver>().Any(r => r.Reciver != null) ) return;
			for( Transform t = target.transform.parent; t != null; t = t.parent )
			{
				MonoBehaviour receiver = t.gameObject.GetComponents<MonoBehaviour>().FirstOrDefault(TakesClick);
				if( receiver != null )
				{
					t.gameObject.SendMessage("OnClick", target);
					break;
				}
			}
		});
	}

	static bool TakesClick(MonoBehaviour behaviour)
	{
		MethodInfo method = behaviour.GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(GameObject) }, null);
		return method != null;
	}

	public void Type(string rest)
	{
		int space = rest.IndexOf(' ');
		string path = space < 0 ? rest : rest.Substring(0, space);
		string text = space < 0 ? string.Empty : rest.Substring(space + 1);
		GameObject target = Find(path);
		if( target == null )
		{
			output.WriteLine("not found: " + path);
			return;
		}
		// A slider is dragged to the value: it takes it and sends its bound event that value.
		UISlider slider = target.GetComponents<UISlider>().FirstOrDefault();
		if( slider != null )
		{
			OnMain(() =>
			{
				slider.value = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
				target.GetComponent<InspectorEvent>().Call(new object[] { slider.value });
			});
			return;
		}
		OnMain(() => target.GetComponent<UIInput>().value = text);
	}

	/// Runs an action as game code runs: on the engine's scheduler, inside a frame.
	void OnMain(Action action)
	{
		Engine.Call(action);
		Engine.Step();
	}

	/// The object at path: the first part among active objects (the shallowest first), each next
	/// part among its active descendants (children first); a missing last part is made.
	public GameObject Find(string path)
	{
		string[] parts = path.Split('/');
		GameObject start = Engine.LiveObjects()
			.Where(g => g != null && g.activeInHierarchy && g.name == parts[0])
			.OrderBy(Depth).FirstOrDefault();
		if( start == null ) return null;
		Transform current = start.transform;
		for( int i = 1; i < parts.Length; i++ )
		{
			Transform next = Descendants(current).FirstOrDefault(t => t.gameObject.activeInHierarchy && t.name == parts[i]);
			if( next == null )
			{
				// A hidden object is not touched; only a missing last part is made.
				if( i < parts.Length - 1 || Descendants(current).Any(t => t.name == parts[i]) )
				{
					output.WriteLine("not shown: " + path);
					return null;
				}
				next = current.FindChild(parts[i]);
			}
			current = next;
		}
		return current.gameObject;
	}

	static int Depth(GameObject go)
	{
		int depth = 0;
		for( Transform t = go.transform.parent; t != null; t = t.parent ) depth++;
		return depth;
	}

	static IEnumerable<Transform> Descendants(Transform root)
	{
		Queue<Transform> queue = new Queue<Transform>();
		queue.Enqueue(root);
		while( queue.Count > 0 )
		{
			Transform t = queue.Dequeue();
			for( int i = 0; i < t.childCount; i++ )
			{
				Transform child = t.GetChild(i);
				yield return child;
				queue.Enqueue(child);
			}
		}
	}

	/// Prints the active objects under path (all scenes when empty) with their label texts, sprite
	/// names and input values, then the toasts and native popups shown since the last show.
	public void Show(string path)
	{
		IEnumerable<GameObject> roots;
		if( path.Length > 0 )
		{
			GameObject target = Find(path);
			if( target == null )
			{
				output.WriteLine("not found: " + path);
				return;
			}
			roots = new[] { target };
		}
		else
		{
			roots = Engine.LiveObjects().Where(g => g != null && g.transform.parent == null && g.activeSelf);
		}
		foreach( GameObject root in roots )
		{
			Print(root.transform, 0);
		}
		for( ; toastsShown < AndroidToast.Shown.Count; toastsShown++ ) output.WriteLine("Toast: " + AndroidToast.Shown[toastsShown]);
		for( ; popupsShown < IOSNativePopUpManager.Shown.Count; popupsShown++ ) output.WriteLine("Popup: " + IOSNativePopUpManager.Shown[popupsShown]);
	}

	void Print(Transform t, int depth)
	{
		if( !t.gameObject.activeSelf ) return;
		string line = new string(' ', depth * 2) + t.name;
		UILabel label = t.gameObject.GetComponents<UILabel>().FirstOrDefault();
		if( label != null && !string.IsNullOrEmpty(label.text) ) line += " \"" + label.text.Replace("\n", "\\n") + "\"";
		UISprite sprite = t.gameObject.GetComponents<UISprite>().FirstOrDefault();
		if( sprite != null && !string.IsNullOrEmpty(sprite.spriteName) ) line += " [" + sprite.spriteName + "]";
		UIInput input = t.gameObject.GetComponents<UIInput>().FirstOrDefault();
		if( input != null ) line += " <" + input.value + ">";
		GUIText guiText = t.gameObject.GetComponents<GUIText>().FirstOrDefault();
		if( guiText != null && !string.IsNullOrEmpty(guiText.text) ) line += " \"" + guiText.text.Replace("\n", "\\n") + "\"";
		output.WriteLine(line);
		for( int i = 0; i < t.childCount; i++ )
		{
			Print(t.GetChild(i), depth + 1);
		}
	}
}
