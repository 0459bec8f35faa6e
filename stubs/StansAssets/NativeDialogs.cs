// Stand-in for Stan's Assets native toasts and pop-ups (AndroidToast, IOSNativePopUpManager): there is
// no screen; each text is recorded in Shown and printed to standard output.
using System;
using System.Collections.Generic;

public static class AndroidToast
{
	public static readonly List<string> Shown = new List<string>();

	public static void ShowToastNotification(string text, int duration)
	{
		Shown.Add(text);
		Console.WriteLine("Toast: " + text);
	}
}

public static class IOSNativePopUpManager
{
	/// <summary>Each pop-up as "title: message".</summary>
	public static readonly List<string> Shown = new List<string>();

	public static void showMessage(string title, string message)
	{
		Shown.Add(title + ": " + message);
		Console.WriteLine("Popup: " + title + ": " + message);
	}

	public static void dismissCurrentAlert()
	{
	}
}
