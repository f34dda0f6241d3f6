/*
 * Describes a level start point: the hero position comes from this transform, the audio time and
 * delay are set in the inspector, and an optional camera pose can be applied.
 */
using UnityEngine;

namespace Levels
{
	public class StartPosition : MonoBehaviour
	{
		[SerializeField]
		private float audioTime;

		[SerializeField]
		private float audioDelay;

		public Transform CameraTransform;

		public float AudioTime => audioTime;

		public float AudioDelay => audioDelay;

		public Vector3 HeroPos => transform.position;

		/// <summary>
		/// Copies only scale and rotation to the camera holder, and does nothing without a
		/// CameraTransform.
		/// </summary>
		public void SetUpCamera()
		{
			if (CameraTransform != null)
			{
				CameraHolder.INSTANCE.ScaleContainer.transform.localScale = CameraTransform.localScale;
				CameraHolder.INSTANCE.RotatorContainer.transform.rotation = CameraTransform.rotation;
			}
		}
	}
}
