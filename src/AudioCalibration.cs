/*
 * Estimates audio latency during a level by moving a transform along the x/z diagonal at a fixed
 * run speed in Update, while a coroutine compares the song time implied by its z position with the
 * soundtrack's time whenever the soundtrack flags a sync update. StartRealTimeCalibration must run
 * first: it sets the soundtrack, resets the transform and enables both loops.
 * StopRealTimeCalibration ends the coroutine and zeroes the result.
 */
using System.Collections;
using UnityEngine;

public class AudioCalibration : MonoBehaviour
{
	public static AudioCalibration Instance
	{
		get {
			if (instance == null) {
				instance = FindObjectOfType<AudioCalibration>();
			}
			return instance;
		}
	}

	public static float Latency { get; private set; }

	public static float RealTimeLatency { get; private set; }

	public static int MusicTimeFrequency {
		get { return musicTimeFrequency; }
	}

	[SerializeField] private Transform trans;
	private bool                       started;
	private float                      customOffset = 0;
	private float                      time;
	private float                      initialOffset;
	private float                      latencyMultiplier;
	private Levels.LevelSoundtrack     levelSoundtrack;
	private GameState                  currentState;
	
	
	static         int                     musicTimeFrequency = 15;
	private static AudioCalibration        instance;
	private        bool                    autoAdjustment     = true;
	private        float                   mathfSqrt2         = Mathf.Sqrt(2);
	private        Vector3                 moveVector         = new Vector3(1f, 0.0f, 1f);

	void Update()
	{
        if (!started) return;

		time += Time.deltaTime;

        float runspeed = 12f / mathfSqrt2;
		// maxOffset is how far z lags the expected 12/√2 units per second, scaled back to diagonal
		// length; the step is that clamp times 1.5, then 66% of it.
		float maxOffset = (time * runspeed - trans.position.z) * mathfSqrt2;
		Vector3 offset = Vector3.ClampMagnitude(moveVector, maxOffset * 1.5f);
        trans.Translate(Vector3.Lerp(Vector3.zero, offset, 0.66f));
	}

	IEnumerator RealTimeCalibration()
	{
		// With auto adjustment off, the negated custom offset is reported once and the coroutine
		// ends.
		if (!autoAdjustment) {
			RealTimeLatency = -customOffset;
			yield break;
		}

		float realTimeSinceStart = Time.realtimeSinceStartup;
		float lateTimeMax = 0;
		float accumLatency = 0;
		int latenciesMeasured = 0;

		while (true) {
			if (levelSoundtrack.updateSynchro) {
				levelSoundtrack.updateSynchro = false;
				float realtimeSinceStartup = Time.realtimeSinceStartup - realTimeSinceStart;
				// Tracks the largest amount by which soundtrack time has run ahead of real time
				// elapsed since start.
				if (levelSoundtrack.CurrentTime - initialOffset - realtimeSinceStartup > lateTimeMax) {
					lateTimeMax = levelSoundtrack.CurrentTime - initialOffset - realtimeSinceStartup;
				}
				
				float predictedSongTime = levelSoundtrack.CurrentTime - initialOffset - lateTimeMax * 1.5f;
				float playerRunSpeed = 12f / mathfSqrt2;
				// Converts z back to song seconds, e.g. z 8.49 at LevelSpeed 1 gives 1 s.
				float posZSongTime = trans.position.z / playerRunSpeed / levelSoundtrack.LevelSpeed;
				if (posZSongTime > 0 && posZSongTime - predictedSongTime > 0) {
					if (posZSongTime - predictedSongTime < 0.5f) {
						// Gaps under 0.5 s add the gap, or a fixed 0.15 once lateness reaches 0.25
						// s; larger gaps still count, and the average below replaces the 0.15.
						accumLatency += lateTimeMax >= 0.25f ? 0.15f : posZSongTime - predictedSongTime;
					} else {
						RealTimeLatency = 0.15f;
					}
					
					latenciesMeasured++;
				}

				if (latenciesMeasured > 0) {
					float newLatency = accumLatency / latenciesMeasured;
					RealTimeLatency = latencyMultiplier * newLatency;
				}
			}
			yield return null;
		}
	}

	public void StartRealTimeCalibration(Levels.LevelSoundtrack soundtrack, float initialTime)
	{
		levelSoundtrack = soundtrack;
		initialOffset = initialTime;
		// The multiplier shrinks as playback progresses, so starting halfway gives 0.5.
		latencyMultiplier = 1 - Mathf.Clamp01(soundtrack.CurrentTime / soundtrack.Duration);
		time = 0;
		trans.position = Vector3.zero;
		started = true;
		
		StartCoroutine("RealTimeCalibration");
	}

	public void ClearData()
	{
		started = false;
		initialOffset = 0;
		RealTimeLatency = 0;
		trans.localPosition = Vector3.zero;
	}
	
	public void StopRealTimeCalibration()
	{
		StopCoroutine("RealTimeCalibration");
		started = false;
		initialOffset = 0;
		RealTimeLatency = 0;
	}
}
