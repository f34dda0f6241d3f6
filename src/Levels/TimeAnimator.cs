using Animations;
using UnityEngine;

namespace Levels
{
	/// <summary>
	/// Plays a TransformAnimatorController on the song clock, timed so the animation ends at
	/// TriggerTime: with TriggerTime 4 and a 1 s animation it starts at 3.
	/// </summary>
	public class TimeAnimator : MonoBehaviour
	{
		public float TriggerTime;

		public TransformAnimatorController animator;

		private bool triggered;

		public float EffectiveTriggerTime
		{
			get
			{
				return TriggerTime - animator.duration;
			}
		}

		/// <summary>
		/// True once the animation has been started, until ResetAnimation.
		/// </summary>
		public bool TriggerState
		{
			get
			{
				return triggered;
			}
		}

		public void Init()
		{
			// Nothing to prepare: the animator is assigned in the scene.
		}

		public void ResetAnimation()
		{
			triggered = false;
			animator.GoToStart();
		}

		/// <summary>
		/// Starts the animation once, when time reaches EffectiveTriggerTime or at once with force.
		/// </summary>
		public void UpdateTime(float time, bool force)
		{
			if (!triggered && (force || time >= EffectiveTriggerTime))
			{
				triggered = true;
				animator.PlayAnimations(null);
			}
		}
	}
}
