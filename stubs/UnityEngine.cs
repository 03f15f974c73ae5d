// Stands in for the Unity engine: only the members the scripts call, and the host's part of running
// them. No physics, renderer or audio device: the cars move only when the host moves them.
using System.Reflection;
using Numerics = System.Numerics;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);

        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;

        // Turns around z, then x, then y, as the engine's Euler angles do.
        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            Vector3 angles = rotation.eulerAngles;
            float toRadians = MathF.PI / 180f;
            Numerics.Vector3 turned = Numerics.Vector3.Transform(new Numerics.Vector3(point.x, point.y, point.z),
                Numerics.Quaternion.CreateFromYawPitchRoll(angles.y * toRadians, angles.x * toRadians, angles.z * toRadians));
            return new Vector3(turned.X, turned.Y, turned.Z);
        }
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color green => new(0, 1, 0, 1);
        public static Color red => new(1, 0, 0, 1);
    }

    public static class Time
    {
        public static float time;
    }

    public static class Input
    {
        private static Dictionary<string, float> axes = new();

        /// <summary>
        /// An axis that was never set reads 0 here, while Unity throws for an axis name that is not
        /// set up in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

        // The host's part: what a player's keys would set.
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// This only raises quitting, while a built Unity player would also end.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public class GameObject
    {
        public string name;
        /// <summary>
        /// Any tag is accepted here, while Unity throws for a tag that is not defined in its tag
        /// list.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform = new();
        internal List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            PlayerLoop.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        /// <summary>
        /// No OnEnable or OnDisable runs here, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>())
            {
                PlayerLoop.Call(script, methodName, value);
            }
        }
    }

    public class Transform
    {
        public Vector3 position;
        /// <summary>
        /// Angles are kept as they were set, while Unity's eulerAngles reads each one back in the
        /// range 0 to 360.
        /// </summary>
        public Vector3 eulerAngles;

        // Objects here have no parent, so their local rotation is their world one.
        public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }

        public void LookAt(Transform target)
        {
            Vector3 way = target.position - position;
            float toDegrees = 180f / MathF.PI;
            eulerAngles = new Vector3(MathF.Atan2(-way.y, MathF.Sqrt(way.x * way.x + way.z * way.z)) * toDegrees, MathF.Atan2(way.x, way.z) * toDegrees, 0);
        }
    }

    public class Component
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        public void Invoke(string methodName, float time) => PlayerLoop.invokes.Add((Time.time + time, () => PlayerLoop.Call(this, methodName)));
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class WheelCollider : Component
    {
        public float motorTorque;
        public float steerAngle;
    }

    public class AudioSource : Component
    {
        // No audio device: the host reads how often it was played.
        public int plays;

        public void Play() => plays++;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    // The host's part: runs the loaded scene's objects frame by frame.
    public static class PlayerLoop
    {
        public static List<GameObject> objects = new();
        internal static List<(float time, Action call)> invokes = new();
        private static HashSet<MonoBehaviour> started = new();

        public static void Frame(float deltaTime)
        {
            Time.time += deltaTime;
            foreach ((float time, Action call) invoke in invokes.FindAll(invoke => invoke.time <= Time.time))
            {
                invokes.Remove(invoke);
                invoke.call();
            }
            foreach (MonoBehaviour script in objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                if (script.gameObject.activeSelf)
                {
                    if (started.Add(script))
                    {
                        Call(script, "Start");
                    }
                    Call(script, "Update");
                }
            }
        }

        // Scripts' messages may be private, as the engine allows.
        internal static void Call(object script, string methodName, params object[] args)
        {
            script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color;
    }

    public class Button : Component
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The host's part: builds the named scene's objects, as its scene file would.
        public static Action<string> buildScene;

        /// <summary>
        /// The new scene is built at once here, while Unity finishes a LoadScene in the next frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            PlayerLoop.objects.Clear();
            PlayerLoop.invokes.Clear();
            buildScene(sceneName);
        }
    }
}
