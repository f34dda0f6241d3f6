/*
 * Checks a tween-driven transform animator and the time-driven trigger that starts it. Each test
 * builds two targets under one linear-eased controller: a has only an end rotation of 90 degrees
 * on y, and b rotates on z from 10 to 70. Commands.Wait advances time, so rotations and callbacks
 * can be checked mid-play and after.
 */
using Animations;
using Example;
using Levels;
using UnityEngine;
using Xunit;

namespace Tests.Rules
{
    public class AnimatorRules
    {
        readonly Transform a, b;
        readonly TransformAnimatorController controller;
        /// <summary>
        /// Counts play-finished callbacks. xUnit builds a new instance for each test, so it starts
        /// at zero every time.
        /// </summary>
        int done;

        public AnimatorRules()
        {
            TestSupport.CleanWorld();
            a = new GameObject("a").transform;
            b = new GameObject("b").transform;
            controller = new GameObject("animator").AddComponent<TransformAnimatorController>();
            // Linear easing makes mid-play rotations proportional to elapsed time.
            controller.ease = DG.Tweening.Ease.Linear;
            controller.animations = new[]
            {
                new TransformAnimatorController.TransformAnimation { target = a, endLocalRot = new Vector3(0, 90, 0) },
                new TransformAnimatorController.TransformAnimation { target = b, startLocalRot = new Vector3(0, 0, 10), endLocalRot = new Vector3(0, 0, 70) },
            };
        }

        /// <summary>
        /// Reads the yaw that the animation of a changes.
        /// </summary>
        static float Y(Transform t) { return t.localEulerAngles.y; }

        [Fact]
        public void TimeAnimatorPlaysOnceFromEffectiveTriggerTime()
        {
            TimeAnimator timed = new GameObject("timed").AddComponent<TimeAnimator>();
            timed.animator = controller;
            timed.TriggerTime = 4f;
            controller.duration = 1f;
            // With TriggerTime 4 and duration 1 the expected start is 4 - 1 = 3, so 2.9 stays idle
            // and 3 fires.
            timed.UpdateTime(2.9f, false);
            Assert.False(timed.TriggerState);
            timed.UpdateTime(3f, false);
            Assert.True(timed.TriggerState);
            Commands.Wait(1.1f);
            Assert.Equal(90f, Y(a), 2);
            // A later time past the trigger must not start a second play, so a stays at its end
            // rotation.
            timed.UpdateTime(3.5f, false);
            Assert.Equal(90f, Y(a), 2);

            timed.ResetAnimation();
            Assert.False(timed.TriggerState);
            Assert.Equal(0f, Y(a), 2);
            timed.UpdateTime(0f, true);
            Commands.Wait(0.5f);
            // Resetting mid-play must stop the running tween, so after one more second both
            // targets sit at their start rotations.
            timed.ResetAnimation();
            Commands.Wait(1f);
            Assert.Equal(0f, Y(a), 2);
            Assert.Equal(10f, b.localEulerAngles.z, 2);
        }

        [Fact]
        public void PlayAndRewindCallBackOnceWhenAllTargetsFinished()
        {
            controller.duration = 1f;
            controller.PlayAnimations(() => done++);
            Commands.Wait(0.5f);
            Assert.Equal(0, done);
            Commands.Wait(1f);
            Assert.Equal(1, done);
            Assert.Equal(70f, b.localEulerAngles.z, 2);

            int rewound = 0;
            controller.PlayAnimations(() => done++);
            Commands.Wait(0.5f);
            // Rewinding halfway replaces the pending play callback: done stays 1 while rewound
            // fires once. Right after the call, a, already at 90 from the first play, still reads
            // 90.
            controller.RewindAnimations(() => rewound++);
            Assert.Equal(90f, Y(a), 2);
            Commands.Wait(2f);
            Assert.Equal(1, done);
            Assert.Equal(1, rewound);
            Assert.Equal(0f, Y(a), 2);
            Assert.Equal(10f, b.localEulerAngles.z, 2);
        }
    }
}
