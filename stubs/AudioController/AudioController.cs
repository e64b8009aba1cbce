// Stand-in for the audio toolkit (a device): playing prints what would be heard.
using System;

public class AudioObject
{
	public string audioID;
}

public static class AudioController
{
	public static AudioObject Play(string audioID)
	{
		Console.WriteLine("audio: " + audioID);
		return new AudioObject { audioID = audioID };
	}

	public static void PlayMusic(string audioID) { Console.WriteLine("music: " + audioID); }
}
