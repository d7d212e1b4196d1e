// Stands in for the Unity engine's sound, animation, sprites, particles, cameras and textures. Clips
// and sprites are blank placeholders; a camera with a target texture draws its canvases' texts with
// SkiaSharp, white on black.
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;
using UnityEngine.UI;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private float playingUntil = -1;

        public bool isPlaying { get { return EngineHost.time < playingUntil; } }

        public void Play()
        {
            // A sound plays for exactly one second, whatever is attached, whereas Unity's
            // isPlaying follows the clip's length.
            playingUntil = EngineHost.time + 1;
            EngineHost.Played.Add("sound " + name);
        }
    }

    public class Animator : Behaviour
    {
        public string state;

        public void Play(string stateName)
        {
            state = stateName;
            EngineHost.Played.Add("animator " + name + ": " + stateName);
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1);
        public bool enabled = true;
    }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            public int maxParticles;
            public float startLifetime;
        }

        public struct Particle
        {
            public Vector3 position;
            public float remainingLifetime;
        }

        public struct EmitParams { }

        /// <summary>
        /// Here main is a plain field, so changes made to a copy of it are lost, whereas Unity's
        /// MainModule writes through to the system.
        /// </summary>
        public MainModule main = new MainModule { maxParticles = 1000, startLifetime = 1 };
        private List<Particle> particles = new List<Particle>();
        private float playingUntil = -1;

        public int particleCount { get { return particles.Count; } }
        public bool isPlaying { get { return particles.Count > 0 || EngineHost.time < playingUntil; } }

        public void Play()
        {
            // Play only starts a timer and emits nothing, whereas Unity's Play starts emission.
            playingUntil = EngineHost.time + main.startLifetime;
            EngineHost.Played.Add("particles " + name + " (" + particles.Count + ")");
        }

        /// <summary>
        /// The EmitParams are ignored and every new particle sits at the origin, whereas Unity
        /// applies the given parameters.
        /// </summary>
        public void Emit(EmitParams emitParams, int count)
        {
            for (int i = 0; i < count && particles.Count < main.maxParticles; i++)
                particles.Add(new Particle { remainingLifetime = main.startLifetime });
        }

        public int GetParticles(Particle[] buffer)
        {
            int count = System.Math.Min(buffer.Length, particles.Count);
            particles.CopyTo(0, buffer, 0, count);
            return count;
        }

        public void SetParticles(Particle[] buffer, int size) { particles = buffer.Take(size).ToList(); }

        internal void Step(float deltaTime)
        {
            particles = particles.Select(p => { p.remainingLifetime -= deltaTime; return p; }).Where(p => p.remainingLifetime > 0).ToList();
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 16f / 9f;
        public RenderTexture targetTexture;

        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); } }

        // Orthographic.
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (position.x - 0.5f) * 2 * orthographicSize * aspect, eye.y + (position.y - 0.5f) * 2 * orthographicSize, eye.z + position.z);
        }

        // Draws the active texts of the canvases this camera sees into the target texture, centred.
        internal void Render()
        {
            if (targetTexture == null)
                return;
            int width = targetTexture.width, height = targetTexture.height;
            using (var bitmap = new SKBitmap(width, height))
            {
                using (var canvas = new SKCanvas(bitmap))
                using (var paint = new SKPaint { Color = SKColors.White, IsAntialias = true })
                {
                    canvas.Clear(SKColors.Black);
                    var texts = Object.FindObjectsOfType<Canvas>().Where(c => c.worldCamera == this).SelectMany(c => c.GetComponentsInChildren<Text>()).Where(t => t.enabled);
                    foreach (var text in texts)
                        using (var font = new SKFont(SKTypeface.Default, text.fontSize))
                        {
                            font.MeasureText(text.text, out SKRect bounds, paint);
                            canvas.DrawText(text.text, width / 2f, height / 2f - bounds.MidY, SKTextAlign.Center, font, paint);
                        }
                }
                // Unity's rows count from the bottom.
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                    {
                        SKColor c = bitmap.GetPixel(x, height - 1 - y);
                        targetTexture.pixels[y * width + x] = new Color(c.Red / 255f, c.Green / 255f, c.Blue / 255f);
                    }
            }
        }
    }

    public class Texture : Object
    {
        public int width, height;
        internal Color[] pixels;

        protected Texture(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth) : base(width, height) { }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : base(width, height) { }

        public Color GetPixel(int x, int y) { return pixels[y * width + x]; }

        // Reads from RenderTexture.active.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    pixels[(destY + y) * width + destX + x] = RenderTexture.active.pixels[((int)source.y + y) * RenderTexture.active.width + (int)source.x + x];
        }

        /// <summary>
        /// Empty because pixels are read straight from the array; Unity uploads the changes to the
        /// GPU here.
        /// </summary>
        public void Apply() { }
    }
}
