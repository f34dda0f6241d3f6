using Levels;
using UnityEngine;

namespace Hero.Collectable
{
	/// <summary>
	/// An item on the route that the hero collects by passing within reachRadius of it. Collecting
	/// deactivates the item's object; the level keeps its reference, so Reset can show it again.
	/// </summary>
	public class CollectableBase : MonoBehaviour
	{
		[SerializeField]
		private float reachRadius = 1f;

		private LevelBase level;

		private bool collected;

		public void Init(LevelBase level)
		{
			this.level = level;
		}

		public void UpdateTime(float time)
		{
			if (!collected && Vector3.Distance(level.Hero.transform.position, transform.position) <= reachRadius)
			{
				collected = true;
				gameObject.SetActive(false);
			}
		}

		public void Reset()
		{
			collected = false;
			gameObject.SetActive(true);
		}

		public void Release(LevelBase level)
		{
			this.level = null;
		}
	}
}
