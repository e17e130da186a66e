// Plain stand-in for Unity's built-in components: physics (not simulated: only Physics.Raycast is
// computed; contacts come from the host through GameObject.SendMessage), camera, renderers, audio.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider { }
    public class SphereCollider : Collider { }
    public class MeshCollider : Collider { }

    public class Collision
    {
        public Collision(GameObject gameObject) => this.gameObject = gameObject;
        public GameObject gameObject { get; }
    }

    public enum RigidbodyInterpolation { None, Interpolate }

    public class Rigidbody : Component
    {
        public float mass { get; set; } = 1;
        public float drag { get; set; }
        public Vector3 velocity { get; set; }
        public RigidbodyInterpolation interpolation { get; set; }
    }

    public class ConstantForce : Behaviour
    {
        public Vector3 relativeForce { get; set; }
    }

    public class PhysicMaterial : Object { }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) =>
            Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers)
        {
            // The ray is tested against each enabled collider's box: the object's world position
            // and size; the nearest hit within the distance counts.
            hitInfo = default;
            var dir = direction / direction.magnitude;
            float nearest = maxDistance;
            foreach (var c in Engine.objects.Where(go => go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
                         .SelectMany(go => go.GetComponents<Collider>()).Where(c => c.enabled))
            {
                var center = c.transform.position;
                var half = c.transform.lossyScale / 2;
                float near = 0, far = nearest;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = i == 0 ? origin.x - center.x : i == 1 ? origin.y - center.y : origin.z - center.z;
                    float d = i == 0 ? dir.x : i == 1 ? dir.y : dir.z;
                    float h = Math.Abs(i == 0 ? half.x : i == 1 ? half.y : half.z);
                    if (Math.Abs(d) < 1e-9f)
                    {
                        miss = Math.Abs(o) > h;
                        continue;
                    }
                    float t1 = (-h - o) / d, t2 = (h - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    miss = near > far;
                }
                if (!miss && near <= nearest)
                {
                    nearest = near;
                    hitInfo.collider = c;
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        public int pixelWidth { get; set; } = 1280;
        public int pixelHeight { get; set; } = 720;

        // The first enabled camera tagged "MainCamera", as in Unity.
        public static Camera main => Engine.objects.Where(go => go.activeInHierarchy && go.CompareTag("MainCamera"))
            .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

        // The ray from the camera through a pixel, by the camera's position, turn and field of view.
        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = (float)Math.Tan(fieldOfView * Math.PI / 360);
            var local = new Vector3((2 * position.x / pixelWidth - 1) * tan * pixelWidth / pixelHeight, (2 * position.y / pixelHeight - 1) * tan, 1);
            return new Ray(transform.position, transform.TransformDirection(local));
        }
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material[] materials { get; set; } = { new Material() };
        public Material material { get => materials[0]; set => materials[0] = value; }
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public int maxParticles { get; set; } = 1000;
    }

    public class AudioClip : Object { }
    public class Sprite : Object { }

    // No sound is played: there is no audio device.
    public class AudioSource : Behaviour
    {
        public void Play() { }
    }
}
