// Stand-in for the engine's audio, collider, canvas, text asset and script attribute types.
// Audio plays nothing: a source only remembers its clip, volume and whether it was started.
using System;
namespace UnityEngine
{
    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        public AudioClip clip; public float volume = 1;
        public bool isPlaying { get; private set; }
        bool paused;
        public void Play() { isPlaying = true; paused = false; }
        public void Stop() { isPlaying = false; paused = false; }
        public void Pause() { if (isPlaying) { isPlaying = false; paused = true; } }
        public void UnPause() { if (paused) { isPlaying = true; paused = false; } }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        /// <summary>
        /// Plays nothing and creates no GameObject in this stub, whereas Unity spawns a temporary
        /// GameObject with an AudioSource that is destroyed once the clip has finished.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public class Collider : Component { public bool enabled = true; }

    public class Canvas : Behaviour { public static void ForceUpdateCanvases() { } }
    public class CanvasGroup : Component
    {
        public float alpha = 1; public bool interactable = true, blocksRaycasts = true;
    }

    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public readonly string tooltip; public TooltipAttribute(string t) { tooltip = t; } }
    [AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public readonly string menuItem; public ContextMenu(string m) { menuItem = m; } }
    // Components that AddComponent adds first, as the engine does.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type[] Types;
        public RequireComponent(params Type[] types) { Types = types; }
    }
}
