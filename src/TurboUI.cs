using UnityEngine;

/// <summary>
/// The turbo display, hidden while the level is paused.
/// </summary>
public class TurboUI : MonoBehaviour
{
	public static TurboUI instance;

	void Awake()
	{
		instance = this;
	}

	public void PauseUI()
	{
		gameObject.SetActive(false);
	}

	public void UnPauseUI()
	{
		gameObject.SetActive(true);
	}
}
