/*
 * Checks that the linear and out-sine easing functions, in their float, Vector3 and Quaternion
 * forms, return the start value at t 0 and the end value at t 1.
 */
using UnityEngine;
using Xunit;

namespace Tests.Rules
{
    public class EasingRules
    {
        [Theory]
        [InlineData(EasingFunction.Ease.Linear)]
        [InlineData(EasingFunction.Ease.OutSine)]
        public void EasesRunFromStartToEnd(EasingFunction.Ease ease)
        {
            EasingFunction.Function f = EasingFunction.GetEasingFunction(ease);
            Assert.Equal(-2f, f(-2f, 6f, 0f), 4);
            Assert.Equal(6f, f(-2f, 6f, 1f), 4);
            // At t 0.5, linear gives -2 + 8 * 0.5 = 2 and out-sine gives -2 + 8 * sin(45°) ≈ 3.66,
            // and the range admits both.
            Assert.InRange(f(-2f, 6f, 0.5f), 1.99f, 5f);

            Vector3 a = new Vector3(1, 2, 3), b = new Vector3(-4, 8, 0.5f);
            EasingFunction.Vector3Function v = EasingFunction.GetEasingVector3Function(ease);
            Assert.True(v(a, b, 0f) == a);
            Assert.True(v(a, b, 1f) == b);

            Quaternion qa = Quaternion.Euler(0, 30, 0), qb = Quaternion.Euler(10, 120, 0), q;
            EasingFunction.QuaternionFunction r = EasingFunction.GetEasingQuaternionFunction(ease);
            // The quaternion form writes its result through an out parameter and is compared by
            // angle, within 0.1 degree.
            r(qa, qb, 0f, out q);
            Assert.True(Quaternion.Angle(q, qa) < 0.1f);
            r(qa, qb, 1f, out q);
            Assert.True(Quaternion.Angle(q, qb) < 0.1f);
        }
    }
}
