// Stand-in for the Unity engine: materials, textures, renderers, lights, particles, audio, text assets,
// render settings and the Timeline director, as plain holders of what is set on them (nothing is drawn or heard).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Always gives a new shader with that name, unlike Unity, which returns null when no
        /// shader of that name exists.
        /// </summary>
        public static Shader Find(string name) { return new Shader { m_Name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Shader shader { get; set; }

        internal Material() { }

        public Material(Shader shader) { this.shader = shader; }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { Color v; return colors.TryGetValue(name, out v) ? v : Color.white; }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { Texture v; return textures.TryGetValue(name, out v) ? v : null; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        Color[] pixels;

        internal Texture2D() : this(1, 1) { }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
        /// <summary>
        /// Out-of-range coordinates are always clamped here. Unity clamps or repeats them according
        /// to the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
        /// <summary>
        /// Does nothing in this stub, while Unity's Apply uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public sealed class RenderTexture : Texture { }

    public sealed class Cubemap : Texture { }

    public sealed class Sprite : Object { }

    public static class Graphics
    {
        // Nothing is rendered.
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public sealed class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial { get; set; }
    }

    public class MeshRenderer : Renderer { }

    public sealed class ParticleSystem : Component
    {
        Color startColor = Color.white;

        public bool isPlaying { get; private set; }
        public int particleCount { get; private set; }
        public MainModule main { get { return new MainModule(this); } }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Clear() { particleCount = 0; }
        public void Emit(int count) { particleCount += count; }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }

            public MinMaxGradient startColor
            {
                get { return ps.startColor; }
                set { ps.startColor = value.color; }
            }
        }

        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor;
        public static float fogStartDistance;
        public static float fogEndDistance;
        public static Color ambientLight;
        public static Material skybox;

        static RenderSettings() { Reset(); }

        internal static void Reset()
        {
            fog = false;
            fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
            fogStartDistance = 0f;
            fogEndDistance = 300f;
            ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
            skybox = new Material((Shader)null) { name = "Default-Skybox" };
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    // Playback is only a clock: time advances while playing (by the host's frame step), nothing is heard.
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public float time;
        float delay;
        bool paused;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// Keeps the current time. In Unity, Play on a source already playing its clip restarts it
        /// from the beginning.
        /// </summary>
        public void Play() { PlayDelayed(0f); }

        public void PlayDelayed(float delay)
        {
            this.delay = delay;
            isPlaying = true;
            paused = false;
        }

        public void Pause()
        {
            paused = isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            if (paused) isPlaying = true;
            paused = false;
        }

        public void Stop()
        {
            isPlaying = paused = false;
            time = 0f;
        }

        internal void Advance(float dt)
        {
            if (!isPlaying) return;
            if (delay > 0f)
            {
                delay -= dt;
                if (delay > 0f) return;
                dt = -delay;
                delay = 0f;
            }
            time += dt * pitch;
            if (clip != null && clip.length > 0f && time >= clip.length)
            {
                if (loop) time %= clip.length;
                else Stop();
            }
        }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }

        public TextAsset() : this("") { }

        public TextAsset(string text) { this.text = text; }
    }
}

namespace UnityEngine.Playables
{
    // The Timeline director as a clock: time advances with scaled frame time while playing.
    public sealed class PlayableDirector : Behaviour
    {
        public double time;
        bool playing, paused;

        public void Play()
        {
            playing = true;
            paused = false;
        }

        public void Pause()
        {
            paused = playing;
            playing = false;
        }

        public void Resume()
        {
            if (paused) playing = true;
            paused = false;
        }

        public void Stop()
        {
            playing = paused = false;
            time = 0;
        }

        internal void Advance(float dt)
        {
            // Time grows without end here. Unity's director has a duration and holds, loops or
            // stops at its end according to its wrap mode.
            if (playing) time += dt;
        }
    }
}
