/*
 * Checks that a collectable hides itself once the level's hero comes within its reach radius, and
 * that Reset shows it again for another pickup.
 */
using Hero.Collectable;
using Levels;
using UnityEngine;
using Xunit;

namespace Tests.Rules
{
    public class CollectableRules
    {
        public CollectableRules() { TestSupport.CleanWorld(); }

        [Fact]
        public void CollectedWithinReachAndShownAgainOnReset()
        {
            HeroBase hero = TestSupport.Inactive("hero").AddComponent<HeroBase>();
            LevelBase level = TestSupport.Inactive("level").AddComponent<LevelBase>().Set("heroBase", hero);
            CollectableBase item = new GameObject("item").AddComponent<CollectableBase>().Set("reachRadius", 1f);
            item.Init(level);

            // The hero at 1.5 is out of reach for a radius of 1, while 0.9 is within it.
            hero.transform.position = new Vector3(0, 0, 1.5f);
            item.UpdateTime(0f);
            Assert.True(item.gameObject.activeSelf);
            hero.transform.position = new Vector3(0, 0, 0.9f);
            item.UpdateTime(1f);
            Assert.False(item.gameObject.activeSelf);

            item.Reset();
            Assert.True(item.gameObject.activeSelf);
            // The hero has not moved, so the item is collected again at once.
            item.UpdateTime(2f);
            Assert.False(item.gameObject.activeSelf);
        }
    }
}
