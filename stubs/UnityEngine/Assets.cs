// Stand-in for the Unity engine's assets: AssetBundle (a folder of files), Resources, the async
// requests (done by the next frame), TextAsset, Sprite, Texture2D with real pixels, Material with
// kept values, AudioClip. Missing art is a blank placeholder: a white, opaque 100x100 texture
// behind a blank sprite, a silent clip, an empty material.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal int m_DoneFrame = Time.frameCount + 1;
        internal Action m_OnDone;
        bool m_Finished;
        public bool isDone
        {
            get
            {
                // Done from the frame after the request is made, whatever its size; the loading
                // already happened synchronously when the request was created, unlike Unity's
                // background loading.
                if (Time.frameCount < m_DoneFrame) return false;
                if (!m_Finished) { m_Finished = true; m_OnDone?.Invoke(); }
                return true;
            }
        }
        public float progress => isDone ? 1f : 0.9f;
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle m_Bundle;
        public AssetBundle assetBundle => isDone ? m_Bundle : null;
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset => isDone ? m_Asset : null;
    }

    public class AssetBundle : Object
    {
        internal string m_Path;
        readonly Dictionary<(string, Type), Object> m_Loaded = new Dictionary<(string, Type), Object>();

        public Object mainAsset { get; private set; }

        public static AssetBundle LoadFromFile(string path)
        {
            // A folder stands for a bundle, and a file is read as JSON for the manifest, unlike
            // Unity's binary bundle archives.
            if (Directory.Exists(path)) return new AssetBundle { m_Path = path, m_Name = Path.GetFileName(path.TrimEnd('/')) };
            if (File.Exists(path))
                return new AssetBundle { m_Path = path, m_Name = Path.GetFileName(path), mainAsset = new AssetBundleManifest(File.ReadAllText(path)) };
            Debug.LogError("Unable to open archive file: " + path);
            return null;
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            var request = new AssetBundleCreateRequest();
            request.m_Bundle = LoadFromFile(path);
            return request;
        }

        public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));
        Object LoadAsset(string name, Type type)
        {
            if (m_Loaded.TryGetValue((name, type), out var asset)) return asset;
            asset = AssetFiles.Load(m_Path, name, type);
            if (asset != null) m_Loaded[(name, type)] = asset;
            return asset;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object => LoadAssetAsync(name, typeof(T));
        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            var request = new AssetBundleRequest();
            request.m_Asset = LoadAsset(name, type);
            return request;
        }

    }

    /// <summary>The manifest bundle's main asset: the list of bundles.</summary>
    public class AssetBundleManifest : Object
    {
        readonly string[] m_Bundles;
        internal AssetBundleManifest(string text)
        {
            m_Name = "AssetBundleManifest";
            m_Bundles = JObject.Parse(text)["bundles"]?.ToObject<string[]>() ?? new string[0];
        }
        public string[] GetAllAssetBundles() => (string[])m_Bundles.Clone();
    }

    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> s_Loaded = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            if (s_Loaded.TryGetValue((path, type), out var asset)) return asset;
            string full = Path.Combine(Application.dataPath, "Resources", path);
            asset = AssetFiles.Load(Path.GetDirectoryName(full), Path.GetFileName(full), type);
            if (asset != null) s_Loaded[(path, type)] = asset;
            return asset;
        }
    }

    /// <summary>Reads assets out of a folder: text files, view files (prefabs), blank art.</summary>
    internal static class AssetFiles
    {
        public static string FindFile(string folder, string name)
        {
            if (!Directory.Exists(folder)) return null;
            return Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name && !Path.GetFileName(f).StartsWith("."));
        }

        public static Object Load(string folder, string name, Type type)
        {
            string file = FindFile(folder, name);
            if (type == typeof(TextAsset) || type == typeof(Object) && file != null && !file.EndsWith(".json"))
                return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = name };
            if (type == typeof(GameObject) || type == typeof(Object))
                return ViewLoader.Load(name, file);
            // Sprites, textures, clips and materials are made blank whether or not a file exists,
            // so they never give null where Unity would for a missing asset.
            if (type == typeof(Sprite)) return Sprite.Blank(name);
            if (type == typeof(Texture2D) || type == typeof(Texture)) return Texture2D.Blank(name);
            if (type == typeof(AudioClip)) return new AudioClip { name = name };
            if (type == typeof(Material)) return new Material(name);
            return null;
        }
    }

    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() => text;
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
            m_Pixels = new Color[width * height];
        }

        internal static Texture2D Blank(string name)
        {
            var t = new Texture2D(100, 100) { name = name };
            for (int i = 0; i < t.m_Pixels.Length; i++) t.m_Pixels[i] = Color.white;
            return t;
        }

        public TextureFormat format { get; }
        public Color GetPixel(int x, int y)
        {
            // Always clamped here; Unity clamps or repeats by the texture's wrap mode.
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return m_Pixels[y * width + x];
        }
        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            m_Pixels[y * width + x] = color;
        }
        /// <summary>
        /// Does nothing here: pixels live only in the array, so reads see SetPixel changes at once,
        /// whereas in Unity Apply uploads them to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;

        /// <summary>
        /// The pivot is ignored here, unlike Unity, which keeps it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = texture.name };

        internal static Sprite Blank(string name)
        {
            var tex = Texture2D.Blank(name);
            return new Sprite { texture = tex, rect = new Rect(0, 0, tex.width, tex.height), name = name };
        }
    }



    public class Material : Object
    {
        readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        public Material(string name) { m_Name = name; }

        public void SetFloat(string name, float value) => m_Values[name] = value;
        public float GetFloat(string name) => m_Values.TryGetValue(name, out var v) && v is float f ? f : 0;
        public void SetVector(string name, Vector4 value) => m_Values[name] = value;
        public Vector4 GetVector(string name) => m_Values.TryGetValue(name, out var v) && v is Vector4 f ? f : default;
        public void SetTexture(string name, Texture value) => m_Values[name] = value;
        public Texture GetTexture(string name) => m_Values.TryGetValue(name, out var v) ? v as Texture : null;
    }
}
