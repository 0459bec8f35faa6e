/*
 * Start runs two demo methods: StandaloneReaderDemo has no body, and WritingDemo builds three XML
 * file paths under the system temp directory.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class StandAloneDemo : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{
		StandaloneReaderDemo();
		WritingDemo();
	}



	public void StandaloneReaderDemo()
	{
	}




	private void StandaloneUrlDemo()
	{
	}

	private void ShowMyDownloadedObjects(List<MyObject> myObjects)
	{
	}

	private void WritingDemo()
	{
		// Path.GetTempPath ends with a directory separator, so plain concatenation yields a file
		// inside that directory.
		string userStatusPath = Path.GetTempPath() + "xUserStatus.xml";
		string userPuzzlePath = Path.GetTempPath() + "xUserPuzzle.xml";
		string userCharacterPath = Path.GetTempPath() + "xUserCharacter.xml";
	}
}
