// Stand-in for ClockStone Audio Toolkit (AudioController, AudioCategory, AudioItem, AudioSubItem,
// AudioObject). Nothing is played: the controller keeps what the game sets and reads (the music
// playing, category volumes, the sounds played, the items added to categories).
using System.Collections.Generic;
using UnityEngine;

public class AudioObject
{
}

public class AudioSubItem
{
	public AudioClip Clip;
}

public class AudioItem
{
	public enum LoopMode
	{
		DoNotLoop,
		LoopSubitem
	}

	public string Name;
	public LoopMode Loop;
	public AudioSubItem[] subItems;
}

public class AudioCategory
{
	public string Name;
	public AudioItem[] AudioItems = new AudioItem[0];
}

public static class AudioController
{
	/// <summary>The id of the music playing, or null.</summary>
	public static string CurrentMusic { get; private set; }

	/// <summary>Every sound effect played, in order.</summary>
	public static readonly List<string> PlayedSounds = new List<string>();

	public static readonly Dictionary<string, float> CategoryVolumes = new Dictionary<string, float>();

	public static AudioObject Play(string audioID)
	{
		PlayedSounds.Add(audioID);
		return new AudioObject();
	}

	public static AudioObject PlayMusic(string audioID, float volume = 1f, float delay = 0f, float startTime = 0f)
	{
		CurrentMusic = audioID;
		return new AudioObject();
	}

	public static bool StopMusic()
	{
		bool wasPlaying = CurrentMusic != null;
		CurrentMusic = null;
		return wasPlaying;
	}

	public static void StopAll()
	{
		CurrentMusic = null;
	}

	public static void AddToCategory(AudioCategory category, AudioItem audioItem)
	{
		List<AudioItem> items = new List<AudioItem>(category.AudioItems ?? new AudioItem[0]);
		items.Add(audioItem);
		category.AudioItems = items.ToArray();
	}

	public static void SetCategoryVolume(string name, float volume)
	{
		CategoryVolumes[name] = volume;
	}
}
