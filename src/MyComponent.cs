using UnityEngine;

public class MyComponent : MonoBehaviour
{

	public int JustSomething;
	public string MyName;




	//You can see this message when you play.
	void Start()
	{
		// Needs an object named "GUI Text" holding a GUIText, or this line throws.
		GUIText screenText = GameObject.Find("GUI Text").GetComponent<GUIText>();

		string oldText = screenText.text;
		// Appends rather than replaces, so each started component adds one line.
		screenText.text = oldText + "\nComponent started! " + MyName + " [" + JustSomething + "]";
	}
}
