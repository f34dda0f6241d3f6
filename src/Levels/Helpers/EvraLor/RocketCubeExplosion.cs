/*
 * Animates a cube in two phases on top of DurationTrigger. During the duration it eases from
 * startPos to endPos and rotates toward endRot. At the end it plays a particle system, hides the
 * cube renderer and ramps a displacement float on the material over ExplosionDuration.
 * ResetElement restores the start pose, zeroes the displacement and clears the particles.
 */
using Levels.Elements.ElementsTriggers;
using ParticlePlayground;
using UnityEngine;

namespace Levels.Helpers.EvraLor
{
    public class RocketCubeExplosion : DurationTrigger
    {
        public Vector3 startPos;
        public Vector3 endPos;
        public Vector3 endRot;
        public EasingFunction.Ease ease;

        public ParticleSystem ps;
        public float ExplosionDuration;
        public float ExplosionPower;
        public EasingFunction.Ease explisionEase;
       
        public float rotationSpeed = 1f;
        
        public Renderer CubeRenderer;
        public float psStartTime;

        public string displacementFloat = "_displacement";
        float explosionTimeCounter;
        float explosionProgress;

        bool isAfterExplosion;
        Quaternion endRotQuaternion;
        Quaternion startRotQuaternion;

        EasingFunction.Vector3Function easeFunction;

        EasingFunction.Function explosionEaseFunction;

        bool isAfterDuration;
        Material mat;
        public override void InitElement(LevelBase level)
        {
            easeFunction = EasingFunction.GetEasingVector3Function(ease);
            explosionEaseFunction = EasingFunction.GetEasingFunction(explisionEase);
            // Uses the shared material, so the displacement changes affect every renderer that
            // shares it, not a per-object copy.
            mat = GetComponent<MeshRenderer>().sharedMaterial;
            endRotQuaternion = Quaternion.Euler(endRot);
            startRotQuaternion = Quaternion.identity;
            base.InitElement(level);
        }

        public override void ResetElement()
        {
            transform.localPosition = startPos;
            mat.SetFloat(displacementFloat, 0f);
            isAfterExplosion = false;
            isAfterDuration = false;
            explosionTimeCounter = 0f;
            ps.Stop();
            ps.Clear();
            CubeRenderer.enabled = true;
            base.ResetElement();
        }

        protected override void DurationLoop(float progress)
        {
            transform.localPosition = easeFunction(startPos, endPos, progress);
            // The rotation always starts from identity, not from the object's initial local
            // rotation.
            transform.localRotation = Quaternion.Lerp(startRotQuaternion, endRotQuaternion, progress);

            if (progress >= 1f)
            {
                ps.Play();
                CubeRenderer.enabled = false;
                isAfterDuration = true;
            }
        }

        /// <summary>
        /// This check runs before the base update, so the explosion phase begins on the update
        /// after DurationLoop(1) sets isAfterDuration.
        /// </summary>
        public override void UpdateTime(float time)
        {
            if (isAfterDuration && !isAfterExplosion)
            {
                explosionTimeCounter += Time.deltaTime;
                // Example: ExplosionDuration 0.5 with 0.1 s frames raises progress by about 0.2
                // per frame. The last step is clamped to 1, which sets the displacement to the
                // eased value at ExplosionPower and ends the phase.
                explosionProgress = explosionTimeCounter / ExplosionDuration;
                if (explosionProgress >= 1f)
                {
                    explosionProgress = 1f;
                    isAfterExplosion = true;
                }
                mat.SetFloat(displacementFloat, explosionEaseFunction(0f, ExplosionPower, explosionProgress));
            }
            base.UpdateTime(time);
        }
    }
}
