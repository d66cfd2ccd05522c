// Stand-in for the Unity engine (UnityEngine): the built-in components that src/ uses. Nothing is
// drawn or heard; each keeps the values that the scripts set.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 10f;

        /// <summary>The Camera on the active object tagged "MainCamera".</summary>
        public static Camera main =>
            Engine.Objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f, pitch = 1f;
        public bool isPlaying;

        public void Play() => isPlaying = true;
    }

    public class Collider : Behaviour { }

    public class BoxCollider : Collider { }

    public class MeshRenderer : Behaviour { }

    public class ParticleSystem : Component
    {
        float mainDuration = 5f;
        public bool isPlaying;

        public MainModule main => new MainModule(this);

        public void Play() => isPlaying = true;

        /// <summary>Writes through to its particle system.</summary>
        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public float duration { get => system.mainDuration; set => system.mainDuration = value; }
        }
    }

    public class Sprite : Object { }
}
