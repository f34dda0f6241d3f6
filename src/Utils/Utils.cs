/*
 * Collects small runtime helpers. They include a struct that applies or blends fog, camera and
 * skybox settings, and an accelerometer accessor. Two value animators for Quaternion and Vector3
 * are stepped by the caller through Evaluate. A controller handles a group of particle systems,
 * and a clock counts gameplay time while playing and not paused.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Utils
{
    [System.Serializable]
    public struct RenderSettingsValues
    {
        public Color FogColor;
        public float FogStart;
        public float FogEnd;
        public float CameraFarMultipler;
        public CameraClearFlags cameraClearFlags;
        public Cubemap SkyBoxCubeMap;

        public void Apply()
        {
            RenderSettings.fogColor = FogColor;
            RenderSettings.fogStartDistance = FogStart;
            RenderSettings.fogEndDistance = FogEnd;
            // The far clip plane follows the fog end: FogEnd 100 with CameraFarMultipler 1.5 gives
            // 150. The background takes the fog color.
            Core.GameCamera.GamePlayCamera.Instance.Camera.farClipPlane = FogEnd * CameraFarMultipler;
            Core.GameCamera.GamePlayCamera.Instance.Camera.backgroundColor = FogColor;
            Core.GameCamera.GamePlayCamera.Instance.Camera.clearFlags = cameraClearFlags;
            // A cubemap goes into slot _Skybox1 and _Blend is set to 0, the same property that
            // Lerp later drives with progress.
            if (SkyBoxCubeMap != null) {
                RenderSettings.skybox.SetTexture("_Skybox1", SkyBoxCubeMap);
                RenderSettings.skybox.SetFloat("_Blend", 0);
            }
        }

        /// <summary>
        /// Loads the two cubemaps into _Skybox1 and _Skybox2 ahead of a Lerp, but only when both
        /// are set. Otherwise the skybox textures are left as they were.
        /// </summary>
        public static void PrepareSettingsForLerp(RenderSettingsValues v1, RenderSettingsValues v2)
        {

            if (v1.SkyBoxCubeMap != null && v2.SkyBoxCubeMap) {
                RenderSettings.skybox.SetTexture("_Skybox1", v1.SkyBoxCubeMap);
                RenderSettings.skybox.SetTexture("_Skybox2", v2.SkyBoxCubeMap);
            }
            
        }

        /// <summary>
        /// Fog and camera values interpolate with clamped Lerp. clearFlags switches to v2's at
        /// once, and _Blend receives progress unclamped. The far plane blends the two products: 100
        /// times 1.5 and 200 times 1 at progress 0.5 give 175.
        /// </summary>
        public static void Lerp(RenderSettingsValues v1, RenderSettingsValues v2, float progress)
        {

            RenderSettings.fogColor = Color.Lerp(v1.FogColor, v2.FogColor, progress);
            RenderSettings.fogStartDistance = Mathf.Lerp(v1.FogStart, v2.FogStart, progress);
            RenderSettings.fogEndDistance = Mathf.Lerp(v1.FogEnd, v2.FogEnd, progress);
            Core.GameCamera.GamePlayCamera.Instance.Camera.farClipPlane = Mathf.Lerp(v1.FogEnd * v1.CameraFarMultipler, v2.FogEnd * v2.CameraFarMultipler, progress);
            Core.GameCamera.GamePlayCamera.Instance.Camera.backgroundColor = Color.Lerp(v1.FogColor, v2.FogColor, progress);
            Core.GameCamera.GamePlayCamera.Instance.Camera.clearFlags = v2.cameraClearFlags;
            RenderSettings.skybox.SetFloat("_Blend", progress);
        }
    }

    public class Accelerometr : MonoBehaviour
    {
        private static Accelerometr instance;
        private Vector3 accelerationVec;
        /// <summary>
        /// Reads Input.acceleration directly on each access and does not depend on an instance
        /// existing.
        /// </summary>
        public static Vector3 acceleration {
            get {
                return Input.acceleration;
            }
        }

        public float x {
            get { return accelerationVec.x; }
            set { accelerationVec.x = value; }
        }
        public float y {
            get { return accelerationVec.y; }
            set { accelerationVec.y = value; }
        }
        public float z {
            get { return accelerationVec.z; }
            set { accelerationVec.z = value; }
        }

        private void Awake()
        {
            instance = this;
        }
    }

    /// <summary>
    /// Steps a Quaternion from startValue to endValue through an easing function chosen in Init.
    /// Init must run before playback, since Evaluate calls that function. Play only queues a
    /// request. Evaluate starts the request once its delay has passed, then advances it and writes
    /// the value.
    /// </summary>
    [System.Serializable]
    public class AnimatedQuaternion {
        public Quaternion startValue;
        public Quaternion endValue;
        public EasingFunction.Ease ease;
        public float defaultDuration;

        EasingFunction.QuaternionFunction easingFunction;
        List<PlayRequest> playRequests = new List<PlayRequest>();
        float progress;
        float timeCounter;
        float duration;
        bool isLoop;
        bool isLoopBack;
        bool isPlaying;
        Quaternion ret;
        public void Init()
        {
            easingFunction = EasingFunction.GetEasingQuaternionFunction(ease);
        }

        public void Play(bool loop = false)
        {
            Play(defaultDuration, 0, loop);
        }

        /// <summary>
        /// Requests are queued rather than started. A later request that becomes due interrupts
        /// whatever is playing, since DoPlayRequest calls Stop first.
        /// </summary>
        public void Play(float duration, float delay = 0, bool loop = false)
        {
            PlayRequest playRequest = new PlayRequest();
            playRequest.duration = duration;
            playRequest.delay = delay;
            playRequest.timeCounter = 0;
            playRequest.loop = loop;
            playRequests.Add(playRequest);
        }

        void DoPlayRequest(PlayRequest playRequest)
        {
            if (playRequests.Contains(playRequest)) {
                playRequests.Remove(playRequest);
            }
            // Stop resets progress and direction but leaves any other queued requests in place.
            Stop();
            duration = playRequest.duration;
            isLoop = playRequest.loop;
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
            progress = 0;
            timeCounter = 0;
            isLoopBack = false;
        }

        public bool Evaluate(float deltaTime, ref Quaternion value)
        {
            // At most one request starts per call: the first in list order whose timer exceeds its
            // delay. Requests after it are not advanced on that call. A delay of 0 starts on the
            // first call with a positive deltaTime.
            for (int i = 0; i < playRequests.Count; i++) {
                playRequests[i].timeCounter += deltaTime;
                if (playRequests[i].timeCounter > playRequests[i].delay) {
                    DoPlayRequest(playRequests[i]);
                    break;
                }
            }

            if (isPlaying) {
                if (progress < 1f) {
                    timeCounter += deltaTime;
                    // With duration 2 and deltaTime 0.5, progress goes 0.25, 0.5, 0.75, 1. On
                    // reaching 1, the exact end value is written.
                    progress = timeCounter / duration;
                    if (!isLoopBack) {
                        easingFunction(startValue, endValue, progress, out value);
                    }
                    else {
                        easingFunction(endValue, startValue, progress, out value);
                    }
                    if (progress >= 1f) {
                        // A loop runs forward, then once backward to startValue, then stops; it
                        // does not repeat any further.
                        if (isLoop) {
                            if (isLoopBack) {
                                value = startValue;
                                Stop();
                            }
                            else {
                                value = endValue;
                                isLoopBack = true;
                                progress = 0;
                                timeCounter = 0;
                            }
                        }
                        else {
                            value = endValue;
                            Stop();
                        }
                    }
                }
                // Returns true on every call made while playing, including the one where it stops,
                // and false once stopped.
                return true;
            }

            return false;

        }

        class PlayRequest {
            public float duration;
            public float delay;
            public bool loop;
            public float timeCounter;
        }
    }

    /// <summary>
    /// Uses the same request queue and stepping as AnimatedQuaternion, but for Vector3. Its easing
    /// function returns the value instead of writing an out parameter.
    /// </summary>
    [System.Serializable]
    public class AnimatedVector3
    {
        public Vector3 startValue;
        public Vector3 endValue;
        public EasingFunction.Ease ease;
        public float defaultDuration;

        EasingFunction.Vector3Function easingFunction;
        List<PlayRequest> playRequests = new List<PlayRequest>();
        float progress;
        float timeCounter;
        float duration;
        bool isLoop;
        bool isLoopBack;
        bool isPlaying;
        Vector3 ret;
        public void Init()
        {
            easingFunction = EasingFunction.GetEasingVector3Function(ease);
        }

        public void Play(bool loop = false)
        {
            Play(defaultDuration, 0, loop);
        }

        public void Play(float duration, float delay = 0, bool loop = false)
        {
            PlayRequest playRequest = new PlayRequest();
            playRequest.duration = duration;
            playRequest.delay = delay;
            playRequest.timeCounter = 0;
            playRequest.loop = loop;
            playRequests.Add(playRequest);
        }

        void DoPlayRequest(PlayRequest playRequest)
        {
            if (playRequests.Contains(playRequest)) {
                playRequests.Remove(playRequest);
            }
            Stop();
            duration = playRequest.duration;
            isLoop = playRequest.loop;
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
            progress = 0;
            timeCounter = 0;
            isLoopBack = false;
        }

        public bool Evaluate(float deltaTime, ref Vector3 value)
        {
            for (int i = 0; i < playRequests.Count; i++) {
                playRequests[i].timeCounter += deltaTime;
                if (playRequests[i].timeCounter > playRequests[i].delay) {
                    DoPlayRequest(playRequests[i]);
                    break;
                }
            }

            if (isPlaying) {
                
                if (progress < 1f) {
                    timeCounter += deltaTime;
                    progress = timeCounter / duration;
                    if (!isLoopBack) {
                        value = easingFunction(startValue, endValue, progress);
                    }
                    else {
                        value = easingFunction(endValue, startValue, progress);
                    }
                    if (progress >= 1f) {
                        if (isLoop) {
                            // At the end of the return leg, value is snapped to startValue and the
                            // animation stops.
                            if (isLoopBack) {
                                value = startValue;
                                Stop();
                            }
                            else {
                                value = endValue;
                                isLoopBack = true;
                                progress = 0;
                                timeCounter = 0;
                            }
                        }
                        else {
                            value = endValue;
                            Stop();
                        }
                    }
                }
                return true;
            }

            return false;

        }

        class PlayRequest {
            public float duration;
            public float delay;
            public bool loop;
            public float timeCounter;
        }
    }

    /// <summary>
    /// Plays, stops and clears every ParticleSystem under this object as a group.
    /// </summary>
    public class ParticlesController : MonoBehaviour
    {
        ParticleSystem[] particles;
        public ParticleSystem[] Particles {
            get {
                // Collected once, on first use, so particle systems added as children later are
                // not included.
                if (particles == null) {
                    particles = GetComponentsInChildren<ParticleSystem>();
                }
                return particles;
            }
        }

        bool _isPlaying;
        public bool isPlaying {
            get { return _isPlaying; }
        }

        public void Play()
        {
            // Play and Stop act only when the _isPlaying flag changes, so repeated calls do
            // nothing. Clear leaves the flag alone.
            if (!_isPlaying) {
                _isPlaying = true;
                for (int i = 0; i < Particles.Length; i++) {
                    Particles[i].Play();
                }
            }
        }

        public void Stop()
        {
            if (_isPlaying) {
                _isPlaying = false;
                for (int i = 0; i < Particles.Length; i++) {
                    Particles[i].Stop();
                }
            }
        }

        public void Clear()
        {
            for (int i = 0; i < Particles.Length; i++) {
                Particles[i].Clear();
            }
        }


        public void StopAndClear()
        {
            // Unlike Stop, this runs regardless of the flag.
            _isPlaying = false;
            for (int i = 0; i < Particles.Length; i++) {
                Particles[i].Stop();
                Particles[i].Clear();
            }
        }
    }

    /// <summary>
    /// Counts gameplay seconds with scaled Time.deltaTime while playing and not paused. The counter
    /// can be set directly, restarted at zero, and reached through a static instance.
    /// </summary>
    public class TimeController : MonoBehaviour
    {
        private static TimeController _instance;
        public static TimeController instance {
            get {
                if (_instance == null) {
                    // Falls back to searching the scene when Awake has not yet set the instance.
                    _instance = FindObjectOfType<TimeController>();
                }
                return _instance;
            }
        }
        float timeCounter;
        bool isPlaying;
        public bool Paused;

        public float GamePlayTime {
            get { return timeCounter; }
            set { timeCounter = value; }
        }

        public bool IsPlaying {
            get { return isPlaying; }
        }

        public void Play(float time)
        {
            isPlaying = true;
            Paused = false;
            // Play(12) resumes counting from 12 seconds. Stop halts counting but keeps the value,
            // and Restart zeroes it without changing isPlaying.
            timeCounter = time;
        }

        public void Stop()
        {
            isPlaying = false;
            Paused = false;
        }

        public void Restart()
        {
            timeCounter = 0;
        }

        private void Update()
        {
            if (isPlaying && !Paused) {
                timeCounter += Time.deltaTime;
            }
        }
        private void Awake()
        {
            _instance = this;
        }
    }
}
