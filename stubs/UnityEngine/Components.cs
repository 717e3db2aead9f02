// Stand-ins for Unity's Animator (parameters and a current state that only Play or the host
// changes), AudioSource/AudioClip (playing for the clip's length), SkinnedMeshRenderer blend
// shapes, ParticleSystem, MeshRenderer/Material colours, Texture2D/Sprite and WWW (a real GET).
// No animation system, audio or renderer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public override string ToString() { return name; }
    }

    public struct AnimatorStateInfo
    {
        internal string name, tag;
        public bool IsName(string n) { return name == n; }
        public bool IsTag(string t) { return tag == t; }
    }

    public abstract class StateMachineBehaviour
    {
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
    }

    /// <summary>
    /// Keeps its parameters; a trigger stays set so that the host can show it.
    /// </summary>
    public class Animator : Behaviour
    {
        public string state = "Idle";
        public string stateTag = "Idle";
        public RuntimeAnimatorController runtimeAnimatorController;
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        internal override void OnCloned() { parameters = new Dictionary<string, object>(parameters); }

        public void SetBool(string n, bool v) { parameters[n] = v; }
        public void SetInteger(string n, int v) { parameters[n] = v; }
        public void SetFloat(string n, float v) { parameters[n] = v; }
        public void SetTrigger(string n) { parameters[n] = "trigger"; }
        public bool GetBool(string n) { object v; return parameters.TryGetValue(n, out v) && v is bool && (bool)v; }
        public int GetInteger(string n) { object v; return parameters.TryGetValue(n, out v) && v is int ? (int)v : 0; }
        public float GetFloat(string n) { object v; return parameters.TryGetValue(n, out v) && v is float ? (float)v : 0; }
        public bool IsTriggered(string n) { object v; return parameters.TryGetValue(n, out v) && v is string; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { name = state, tag = stateTag }; }
        /// <summary>
        /// Always false here, unlike Unity, which reports true while a transition on that layer
        /// runs.
        /// </summary>
        public bool IsInTransition(int layer) { return false; }

        /// <summary>
        /// Enters the named state; its state machine behaviours are told.
        /// </summary>
        public void Play(string stateName)
        {
            state = stateName;
            // Passes string.GetHashCode of the name, not the Animator.StringToHash value Unity
            // uses, so the number matches no hash the game computes with Animator.StringToHash.
            foreach (StateMachineBehaviour b in behaviours) b.OnStateMachineEnter(this, stateName.GetHashCode());
        }

        public override string ToString()
        {
            return "Animator " + (enabled ? "" : "(off) ") + state + "[" + stateTag + "] " + runtimeAnimatorController + " "
                + string.Join(" ", parameters.OrderBy(p => p.Key).Select(p => p.Value is string ? p.Key + "!" : p.Key + "=" + p.Value));
        }
    }

    public class AudioClip : Object
    {
        public float length = 1;
        public static AudioClip Create(string name, float length) { return new AudioClip { name = name, length = length }; }
        public override string ToString() { return name; }
    }

    /// <summary>
    /// Playing from Play until the clip's length has passed.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// Not clamped in this stub; Unity keeps volume between 0 and 1.
        /// </summary>
        public float volume = 1;
        float endTime = -1;
        public bool isPlaying { get { return clip != null && Time.time < endTime; } }
        public void Play() { endTime = clip == null ? -1 : Time.time + clip.length; }
        public override string ToString() { return "AudioSource " + (isPlaying ? "playing " + clip : "idle") + " volume " + volume; }
    }

    public class SkinnedMeshRenderer : Component
    {
        Dictionary<int, float> weights = new Dictionary<int, float>();
        internal override void OnCloned() { weights = new Dictionary<int, float>(weights); }
        public float GetBlendShapeWeight(int i) { float w; return weights.TryGetValue(i, out w) ? w : 0; }
        public void SetBlendShapeWeight(int i, float w) { weights[i] = w; }
        public override string ToString() { return "BlendShapes " + string.Join(" ", weights.Select(w => w.Key + "=" + w.Value)); }
    }

    public class ParticleSystem : Component
    {
        public int plays;
        public void Play() { plays++; }
        public override string ToString() { return "ParticleSystem played " + plays + " at " + transform.position; }
    }

    public class Material
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Color GetColor(string n) { Color c; return colors.TryGetValue(n, out c) ? c : Color.white; }
        public void SetColor(string n, Color c) { colors[n] = c; }
        public override string ToString() { return string.Join(" ", colors.Select(c => c.Key + "=" + c.Value)); }
    }

    public class MeshRenderer : Component
    {
        public Material material = new Material();
        /// <summary>
        /// A copy starts with a fresh material with no colours set, whereas a Unity clone keeps the
        /// original's material.
        /// </summary>
        internal override void OnCloned() { material = new Material(); }
        public override string ToString() { return "MeshRenderer " + material; }
    }

    public enum TextureFormat { RGBA32 = 4 }

    /// <summary>
    /// Width and height only; LoadImage reads them from a PNG's header.
    /// </summary>
    public class Texture2D : Object
    {
        public int width, height;
        public TextureFormat format = TextureFormat.RGBA32;
        Color[] pixels;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { this.format = format; }

        public bool LoadImage(byte[] data)
        {
            byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
            // Accepts only PNG and decodes no pixels, whereas Unity's LoadImage also reads JPG and
            // fills the texture with the image.
            if (data == null || data.Length < 24 || !data.Take(8).SequenceEqual(signature)) return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            pixels = null;
            return true;
        }

        /// <summary>
        /// Ignores x and y and returns the whole stored array, or w*h default colours, where Unity
        /// returns that block of the texture.
        /// </summary>
        public Color[] GetPixels(int x, int y, int w, int h) { return pixels ?? new Color[w * h]; }
        public void SetPixels(Color[] colors) { pixels = colors; }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public float pixelsPerUnit;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, name = "sprite " + rect.width + "x" + rect.height };
        }

        public override string ToString() { return name; }
    }

    /// <summary>
    /// A GET of an http or file URL, done when constructed.
    /// </summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public byte[] bytes;
        public string error;
        public bool isDone { get { return true; } }
        public float progress { get { return 1; } }
        public string text { get { return bytes == null ? string.Empty : System.Text.Encoding.UTF8.GetString(bytes); } }

        /// <summary>
        /// Blocks the caller until the request ends, so isDone is already true; Unity's WWW runs in
        /// the background and isDone stays false until it finishes.
        /// </summary>
        public WWW(string url)
        {
            try
            {
                Uri uri = new Uri(url);
                if (uri.IsFile)
                {
                    bytes = File.ReadAllBytes(uri.LocalPath);
                    return;
                }
                HttpResponseMessage response = client.GetAsync(uri).GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                else bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }

    public enum TextAnchor { UpperCenter = 1, LowerCenter = 7 }
}
