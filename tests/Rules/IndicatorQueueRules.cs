/*
 * Checks the queue of tap indicators: a queue of capacity 2 under a parent object, a tap-indicator
 * image, and a tap effect whose particle count records each time it plays. The tests cover which
 * indicators Push accepts, how Show picks a hint from the next path part and when it declines to
 * queue, and that the effect answers the shared ScoreCounter only for its own indicators' taps
 * while active. Dispose runs LevelExited after each test, so queue state does not carry into the
 * next test.
 */
using Levels.Path;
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
            // Capacity 2 lets the tests fill the queue with just two indicators.
            queue = new GameObject("queue").AddComponent<IndicatorQueueBase>().Set("Capacity", 2);
            queue.transform.SetParent(controller);
            queue.tapIndicator = new GameObject("tap").AddComponent<Image>();
            effect = new GameObject("effect").AddComponent<TapEffect>();
            // The particle count is how the tests measure how many times the effect has played.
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
            // A third distinct indicator exceeds the capacity of 2 and is refused, leaving the
            // queue full.
            Assert.False(queue.Push(Indicator()));
            Assert.True(queue.IsFull);
            // Accepted indicators are reparented under the queue's transform.
            Assert.Same(queue.transform, second.transform.parent);
        }

        [Fact]
        public void ShowKeepsOnlyAValidHintAndDropsAPartWithoutHintSprite()
        {
            GameObject lightHint = TestSupport.Inactive("light");
            Image circle = new GameObject("circle").AddComponent<Image>();
            circle.transform.SetParent(lightHint.transform);
            // The light hint serves only parts whose next path is Stop.
            TapLightIndicatorHint hint = lightHint.AddComponent<TapLightIndicatorHint>().Set("types", new System.Collections.Generic.List<PathType> { PathType.Stop });
            hint.circle = circle.transform;
            lightHint.SetActive(true);
            TapIndicator indicator = Indicator().Set("HintImage", new GameObject("hint").AddComponent<Image>());
            indicator.hints = new TapIndicatorHintBase[] { hint };
            // Builds a part whose next path has the given type. RefreshHintSprite runs only when
            // withSprite is set, so only then does the part get its hint sprite.
            PathPart Part(PathType next, bool withSprite)
            {
                PathPart part = new GameObject("part").AddComponent<PathPart>();
                part.nextPath = new GameObject("next").AddComponent<PathPart>();
                part.nextPath.pathType = next;
                if (withSprite) part.RefreshHintSprite();
                return part;
            }

            indicator.Show(queue, Part(PathType.Stop, true), 1f);
            Assert.True(circle.enabled);
            indicator.Hide();
            indicator.Show(queue, Part(PathType.Normal, true), 1f); // no hint serves it
            Assert.False(circle.enabled);
            indicator.Hide();
            // A part built without RefreshHintSprite lacks a hint sprite.
            indicator.Show(queue, Part(PathType.Stop, false), 1f);
            Assert.True(queue.Push(indicator)); // it was not queued
        }

        [Fact]
        public void TapEffectShowsOnlyForOwnTapsWhileActive()
        {
            queue.InitElement(null);
            TapIndicator shown = Indicator();
            queue.Push(shown);
            // The indicator is marked as playing before any taps are registered against its
            // TapIndex.
            shown.isPlaying = true;
            ScoreCounter.instance.RegisterTap(TapType.Good, shown.TapIndex);
            Assert.Equal(1, particles.particleCount);
            // A tap index 7 past the shown one matches no queued indicator, so the count stays at
            // 1.
            ScoreCounter.instance.RegisterTap(TapType.Good, shown.TapIndex + 7);
            Assert.Equal(1, particles.particleCount);

            // An inactive effect must not emit, even for a matching Perfect tap.
            effect.gameObject.SetActive(false);
            ScoreCounter.instance.RegisterTap(TapType.Perfect, shown.TapIndex);
            Assert.Equal(1, particles.particleCount);

            // ResetElement reactivates the effect, and the indicator is pushed again before the
            // next tap.
            queue.ResetElement();
            Assert.True(effect.gameObject.activeSelf);
            queue.Push(shown);
            ScoreCounter.instance.RegisterTap(TapType.Perfect, shown.TapIndex);
            Assert.Equal(2, particles.particleCount);

            // After LevelExited the effect is inactive and stays silent for matching taps.
            queue.LevelExited();
            Assert.False(effect.gameObject.activeSelf);
            ScoreCounter.instance.RegisterTap(TapType.Perfect, shown.TapIndex);
            Assert.Equal(2, particles.particleCount);
        }
    }
}
