// Stand-in for UnityEngine's Renderer, SpriteRenderer, MeshRenderer, Material, Light and
// ParticleSystem (engine not available here): nothing is drawn, they only keep the state the
// scripts set and read. A sprite's bounds come from its transform position and the world size the
// host gives (size, default 1x1) times |lossyScale|, rotation ignored. A particle system plays for
// its duration (or until stopped, if it loops), in game time.
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public int sortingLayerID;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;

        /// <summary>World size of the sprite at scale 1, given by the host.</summary>
        public Vector2 size = Vector2.one;

        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(size.x * Mathf.Abs(scale.x), size.y * Mathf.Abs(scale.y), 0));
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Material
    {
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
        public Color color = Color.white;
        public float range = 10;
    }

    public class ParticleSystem : Component
    {
        public float duration = 5;
        public bool loop = true;

        private bool playing;
        private float startTime;

        public bool isPlaying => playing && (loop || Time.time - startTime < duration);

        /// <summary>Plays this system and the ones on its active children; one already playing goes on.</summary>
        public void Play()
        {
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>().Where(s => !s.isPlaying))
            {
                system.playing = true;
                system.startTime = Time.time;
            }
        }

        public void Stop()
        {
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
            {
                system.playing = false;
            }
        }
    }
}
