using Configs;
using UnityEngine;
using Utils.GameObjects;

namespace Levels.Utils
{
	public class ElementLayerChanger : MonoBehaviour
	{
		[SerializeField]
		private LayerMask EnableLayer;

		private int? _originLayer;

		public void SetLayer(int layerValue)
		{
			_originLayer = originLayer;
			GameObjectUtils.SetLayerRecursively(gameObject, layerValue);
		}

		public void DisableElement()
		{
			SetLayer(LayerConfig.Instance.CameraIgnoreLayerIndex);
		}

		public void EnableElement()
		{
			// Takes the index of the mask's highest set bit; a mask with 8 (binary 1000) gives
			// layer 3. Only one layer is expected to be set.
			SetLayer(Mathf.RoundToInt(Mathf.Log(EnableLayer.value, 2f)));
		}

		public void RestoreElement()
		{
			SetLayer(originLayer);
		}

		/// <summary>
		/// Captured on first read; SetLayer reads it before its first change, so it keeps the
		/// layer the element had before any change.
		/// </summary>
		private int originLayer
		{
			get
			{
				if (!_originLayer.HasValue)
				{
					_originLayer = gameObject.layer;
				}
				return _originLayer.Value;
			}
		}
	}
}
