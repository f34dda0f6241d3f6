/*
 * Gives feedback for a graded tap by setting the particle start color for that grade and emitting
 * a single particle. Clear stops the system and removes the particles that are alive. The
 * ParticleSystem is fetched on first use and cached.
 */
using Levels.Utils;
using UnityEngine;

namespace UI.City.Indicators
{
    [RequireComponent(typeof(ParticleSystem))]
    public class TapEffect : MonoBehaviour
    {
        private ParticleSystem _ps;

        public Color PerfectColor;
        public Color GoodColor;
        public Color EarlyColor;
        public Color LateColor;

        public IndicatorsController indicatorsController;

        private ParticleSystem ps
        {
            get
            {
                if (_ps == null)
                {
                    _ps = GetComponent<ParticleSystem>();
                }

                return _ps;
            }
        }

        public void ShowEffect(TapType tapType)
        {
            // MainModule is a struct that writes through to the particle system, so assigning
            // startColor on the local copy changes the system.
            ParticleSystem.MainModule psMain = ps.main;

            // A TapType with no case here keeps the start color from the previous call.
            switch (tapType)
            {
                case TapType.Perfect:
                    psMain.startColor = PerfectColor;
                    break;

                case TapType.Good:
                    psMain.startColor = GoodColor;
                    break;

                case TapType.Early:
                    psMain.startColor = EarlyColor;
                    break;

                case TapType.Late:
                    psMain.startColor = LateColor;
                    break;
            }

            ps.Emit(1);
        }

        public void Clear()
        {
            ps.Stop();
            ps.Clear();
        }
    }
}
