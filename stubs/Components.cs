// Stand-in for Unity's built-in components and services (UnityEngine): 2D physics bodies and colliders
// (they hold state and move nothing), renderers, Animator (parameters kept), audio (PlayOneShot prints the
// clip's name and keeps it), Time, Input, Application, JsonUtility and the inspector attributes.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1;
        public bool simulated = true;
        public Vector2 velocity;

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            // Force is added to velocity as given, whatever the mode and with no mass; Unity
            // divides by mass and, for Force, also scales by the physics timestep.
            velocity = velocity + force;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public Transform transform;
        public ContactPoint2D[] contacts;
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class TrailRenderer : Behaviour
    {
    }

    public class Animator : Behaviour
    {
        public List<string> parameters = new List<string>();

        public void SetBool(string name, bool value)
        {
            parameters.Remove(name);
            if (value)
                parameters.Add(name);
        }

        public bool GetBool(string name)
        {
            return parameters.Contains(name);
        }

        public void SetTrigger(string name)
        {
            // A trigger stays set until ResetTrigger here; Unity's Animator clears it once a
            // transition consumes it.
            SetBool(name, true);
        }

        public void ResetTrigger(string name)
        {
            SetBool(name, false);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip);
            Console.WriteLine("sound: " + clip.name);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at one sixtieth of a second; Unity reports the measured length of the last frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 60; } }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        None,
        H
    }

    public static class Input
    {
        internal static List<KeyCode> pressedKeys = new List<KeyCode>();
        internal static List<KeyCode> downKeys = new List<KeyCode>();
        internal static bool pressedPointer;
        internal static bool downPointer;

        public static bool GetKeyDown(KeyCode key)
        {
            return downKeys.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && downPointer;
        }
    }

    public static class Application
    {
        /// <summary>
        /// The working directory here, not the per-platform data folder Unity gives.
        /// </summary>
        public static string persistentDataPath = ".";

        public static void OpenURL(string url)
        {
            Console.WriteLine("open url: " + url);
        }

        public static void Quit()
        {
            Engine.quit = true;
        }
    }

    /// <summary>Public fields of [Serializable] classes, [NonSerialized] left out, as Unity's JsonUtility.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } }
        };

        static void FieldsOnly(JsonTypeInfo info)
        {
            for (int i = info.Properties.Count - 1; i >= 0; i--)
            {
                FieldInfo field = info.Properties[i].AttributeProvider as FieldInfo;
                if (field == null || field.IsNotSerialized)
                    info.Properties.RemoveAt(i);
            }
        }

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class HideInInspector : Attribute
    {
    }
}
