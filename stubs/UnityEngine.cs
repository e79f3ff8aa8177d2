// Stand-in for the Unity engine: objects, components, assets and the few value types that src/ uses.
// Assets are blank objects named after the file that a path names; nothing is rendered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// This stub only checks for null; Unity's operator also gives false for an object that has
        /// been destroyed.
        /// </summary>
        public static implicit operator bool(Object obj) => obj != null;

        internal static T Blank<T>(string path) where T : Object, new() => new T { name = Path.GetFileNameWithoutExtension(path) };
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();

        public GameObject() : this("GameObject") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public static class Resources
    {
        /// <summary>
        /// This stub always gives a blank object named after the path's file; Unity gives null when
        /// no asset is at the path.
        /// </summary>
        public static T Load<T>(string path) where T : Object, new() => Object.Blank<T>(path);
    }

    public class AssetBundle : Object
    {
        /// <summary>Gives null where the file is missing, as the engine does.</summary>
        public static AssetBundle LoadFromFile(string path) => File.Exists(path) ? Blank<AssetBundle>(path) : null;

        /// <summary>
        /// This stub gives a blank object for any name; Unity gives null when the bundle holds no
        /// asset of that name.
        /// </summary>
        public T LoadAsset<T>(string name) where T : Object, new() => Blank<T>(name);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r; this.g = g; this.b = b; this.a = a;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x; this.y = y; this.z = z;
        }

        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }
}

namespace UnityEngine.AddressableAssets
{
    using UnityEngine.ResourceManagement.AsyncOperations;

    public static class Addressables
    {
        public static AsyncOperationHandle<T> LoadAssetAsync<T>(object key) where T : Object, new() => new AsyncOperationHandle<T>(Object.Blank<T>(key.ToString()));
    }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public struct AsyncOperationHandle<T>
    {
        readonly T result;

        internal AsyncOperationHandle(T result) => this.result = result;

        public T WaitForCompletion() => result;
    }
}

namespace UnityEngine.ResourceManagement.ResourceLocations { internal class Unused { } }

namespace UnityEngine.Networking
{
    public static class NetworkServer
    {
        /// <summary>True on the host, as in a single-player game; false plays a client.</summary>
        public static bool active = true;
    }
}

namespace UnityEngine.SceneManagement { internal class Unused { } }
