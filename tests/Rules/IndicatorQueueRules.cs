using Levels.Utils;
using UI.City.Indicators;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Rules
{
    public class IndicatorQueueRules : System.IDisposable
    {
        readonly IndicatorQueueBase queue;
        readonly TapEffect effect;
        readonly ParticleSystem particles;

        public IndicatorQueueRules()
        {
            TestSupport.CleanWorld();
            Transform controller = new GameObject("indicators").transform;
            queue = new GameObject("queue").AddComponent<IndicatorQueueBase>().Set("Capacity", 2);
            queue.transform.SetParent(controller);
            queue.tapIndicator = new GameObject("tap").AddComponent<Image>();
            effect = new GameObject("effect").AddComponent<TapEffect>();
            particles = effect.GetComponent<ParticleSystem>();
            queue.tapEffect = effect;
        }

        public void Dispose() { queue.LevelExited(); }

        static TapIndicator Indicator()
        {
            return new GameObject("indicator").AddComponent<TapIndicator>();
        }

        [Fact]
        public void PushRefusesNullDuplicatesAndOverCapacity()
        {
            TapIndicator first = Indicator(), second = Indicator();
            Assert.False(queue.Push(null));
            Assert.True(queue.Push(first));
            Assert.False(queue.Push(first));
            Assert.True(queue.Push(second));
            Assert.False(queue.Push(Indicator()));
            Assert.True(queue.IsFull);
            Assert.Same(queue.transform, second.transform.parent);
        }

        [Fact]
        public void TapEffectShowsOnlyForOwnTapsWhileActive()
        {
            queue.InitElement(null);
            TapIndicator shown = Indicator();
            queue.Push(shown);
            shown.isPlaying = true;
            ScoreCounter.instance.RegisterTap(TapType.Good, shown.TapIndex);
            Assert.Equal(1, particles.particleCount);
            ScoreCounter.instance.RegisterTap(TapType.Good, shown.TapIndex + 7);
            Assert.Equal(1, particles.particleCount);

            effect.gameObject.SetActive(false);
            ScoreCounter.instance.RegisterTap(TapType.Perfect, shown.TapIndex);
            Assert.Equal(1, particles.particleCount);

            queue.ResetElement();
            Assert.True(effect.gameObject.activeSelf);
            queue.Push(shown);
            ScoreCounter.instance.RegisterTap(TapType.Perfect, shown.TapIndex);
            Assert.Equal(2, particles.particleCount);

            queue.LevelExited();
            Assert.False(effect.gameObject.activeSelf);
            ScoreCounter.instance.RegisterTap(TapType.Perfect, shown.TapIndex);
            Assert.Equal(2, particles.particleCount);
        }
    }
}
