using UnityEngine;

/// <summary>
/// Tells the hosting Android activity what the player does; each call invokes the activity
/// method of the same name.
/// </summary>
public static class Will_ToAndroid
{
	public static void Select()
	{
		CallActivity("Select");
	}

	public static void Play()
	{
		CallActivity("Play");
	}

	public static void PlayGame()
	{
		CallActivity("PlayGame");
	}

	public static void Pause()
	{
		CallActivity("Pause");
	}

	public static void Resume()
	{
		CallActivity("Resume");
	}

	public static void Restart()
	{
		CallActivity("Restart");
	}

	public static void Back()
	{
		CallActivity("Back");
	}

	public static void GameOver()
	{
		CallActivity("GameOver");
	}

	private static void CallActivity(string methodName)
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call(methodName);
	}
}
