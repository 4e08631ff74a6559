// Stand-in for UnityEngine.Resources and the assets it hands out. A ScriptableObject table comes from
// Resources/<path>.json (fields by name, as JsonUtility), a GameObject from a view Resources/<path>.json
// (see Headless.Views), and a path with no file is missing art: a blank placeholder named after it.
using System;
using System.Collections.Generic;
using System.IO;
using Headless;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            if (loaded.TryGetValue((path, type), out var hit)) return hit;
            Object result;
            var file = Views.FileOf(path);
            if (typeof(ScriptableObject).IsAssignableFrom(type))
                result = File.Exists(file) ? Views.LoadTable(file, type) : null;
            else if (type == typeof(GameObject))
                result = File.Exists(file) ? Views.Load(path) : Views.Placeholder(Path.GetFileName(path));
            else
                result = Views.Art(type, Path.GetFileName(path));
            return loaded[(path, type)] = result;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    public class Sprite : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class AudioClip : Object { }
    public class Mesh : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; }
        public void CopyPropertiesFromMaterial(Material mat) => color = mat.color;
    }
}
