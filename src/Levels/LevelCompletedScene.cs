/*
 * Plays a camera fly-through once the level is completed. After LEVEL_COMPLETED arrives, each
 * UpdateTime moves the main camera toward a position on the bezier path and eases its rotation
 * toward the hero. When its own timer reaches the time of the last point on the first path, it
 * sets GAME_OVER and stops.
 */
using UnityEngine.Events;
using UnityEngine;

namespace Levels
{
	public class LevelCompletedScene : MonoBehaviour, Levels.Elements.IElement
	{
		[SerializeField]
		private BezierController bezierController;
		[SerializeField]
		private Camera cam;
		[SerializeField]
		private float CamSpeed;

		private float duration;
		private float timeCounter;
		private bool playState;
		private Quaternion tmpRot;
		private LevelBase levelBase;
		void GameStateChanged(GameState state, object[] args)
		{
			if (state == GameState.LEVEL_COMPLETED)
			{
				playState = true;
			}
		}

		public void LevelPaused()
		{

		}

		public void LevelResumed()
		{

		}

		public void StartElement(float time)
		{

		}

		public void StopElement()
		{
			playState = false;
		}

		public void ResetElement()
		{
			timeCounter = 0;
		}

		public void InitElement(LevelBase level)
		{
			levelBase = level;
			// The duration is the pointTime of the last point on the first path, so that path
			// needs at least one point.
			duration = bezierController.path[0].points[bezierController.path[0].points.Count - 1].pointTime;
			GameController.Instance.OnGameStateChangedEvent += GameStateChanged;
			cam = Camera.main;
		}

		public void UpdateTime(float time)
		{
			if (playState)
			{
				// The timer counts frame time from completion; the level time argument is ignored.
				timeCounter += Time.deltaTime;
				cam.transform.position = Vector3.Lerp(cam.transform.position, bezierController.GetPosByTime(timeCounter), Time.deltaTime*CamSpeed);
                // Saves the rotation, lets LookAt compute the target, then blends between the two
                // so CamSpeed smooths the turn.
                tmpRot = cam.transform.rotation;
				cam.transform.LookAt(levelBase.Hero.transform.position);
                cam.transform.rotation = Quaternion.Lerp(tmpRot, cam.transform.rotation, Time.deltaTime * CamSpeed);
                if (timeCounter >= duration)
				{
					GameController.Instance.SetGameState(GameState.GAME_OVER);
					playState = false;
				}
			}
		}

		public void LevelExited()
		{
			GameController.Instance.OnGameStateChangedEvent -= GameStateChanged;
		}
	}
}
