/*
 * Base for indicator hints. It lists the path types it serves, caches its child Images in Awake
 * and switches them in Show. UpdateProgress does nothing here, and subclasses override it.
 */
using System.Collections.Generic;
using Levels.Path;
using UnityEngine;
using UnityEngine.UI;

namespace UI.City.Indicators
{
	public abstract class TapIndicatorHintBase : MonoBehaviour
	{
		[SerializeField]
		private List<PathType> types;

		private Image[] images;

		public virtual void UpdateProgress(float progress)
		{
			
		}

		public bool ValidFor(PathType type)
		{
			return (types.Contains(type)); 
		} 

		public void Show(bool flag)
		{
			// Before Awake runs, images is null and Show has no effect.
			if (images != null)
			{
				for (int i = 0; i < images.Length; i++)
				{
					images[i].enabled = flag;
				}
			}
		}


		void Awake()
		{
			images = GetComponentsInChildren<Image>();	
		}
	}
}
