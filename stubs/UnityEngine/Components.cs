// Stand-in for the Unity engine, not the engine: the components and assets that the game's scripts call. Nothing is drawn or heard; what is played is recorded.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public string state; // the state played last
        public readonly Dictionary<string, bool> booleans = new Dictionary<string, bool>();

        public void Play(string stateName) => state = stateName;
        public void Play(string stateName, int layer, float normalizedTime) => state = stateName;
        public void SetBool(string name, bool value) => booleans[name] = value;
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) => new AnimatorClipInfo[state == null ? 0 : 1];
    }

    public struct AnimatorClipInfo { }

    public class AudioClip : Object { }
    public class Font : Object { }

    public class AudioSource : Behaviour
    {
        float level = 1;
        public AudioClip clip;
        public float volume { get => level; set => level = Mathf.Clamp(value, 0, 1); }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true once set, unlike Unity, where it turns false when a non-looping
        /// clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public enum CameraClearFlags { Skybox, SolidColor }

    public class Camera : Behaviour
    {
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor;
        public float farClipPlane = 1000;
    }

    public static class RenderSettings
    {
        public static Color ambientSkyColor, fogColor;
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
    }

    public class BoxCollider : Collider { }

    public class Rigidbody : Component
    {
        public Vector3 force; // all the force added
        /// <summary>
        /// Only sums the force, unlike Unity, where it changes the body's velocity; nothing moves
        /// here.
        /// </summary>
        public void AddForce(Vector3 added) => force += added;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public float simulationSpeed = 1;
        public MainModule main => new MainModule { system = this };

        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;

        public struct MainModule
        {
            internal ParticleSystem system;
            public float simulationSpeed { get => system.simulationSpeed; set => system.simulationSpeed = value; }
        }
    }
}
