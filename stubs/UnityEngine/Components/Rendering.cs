// Stands in for the engine's rendering components and assets (Renderer, SpriteRenderer, MeshRenderer, TextMesh, Sprite, Texture, Texture2D, Material, Font): state only, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }

    public partial class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

        // The GPU's id for the texture; here the object's own id.
        public int GetNativeTextureID() { return GetInstanceID(); }
    }

    public partial class Texture2D : Texture
    {
        public TextureFormat format { get; private set; }
        public bool isReadable { get; private set; } = true;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true, false) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
        }

        // Uploading to the GPU is the real job; here only the readable flag follows.
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
            if (makeNoLongerReadable) isReadable = false;
        }
    }

    public partial class Sprite : Object { }

    public partial class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            foreach (var kv in source.floats) floats[kv.Key] = kv.Value;
        }

        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out var v) ? v : 0f; }
    }

    public partial class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public Material material { get; set; }
    }

    public partial class Renderer : Component
    {
        Material _material;

        public bool enabled { get; set; } = true;
        // The engine hands out the renderer's own material instance, made on first use.
        public Material material
        {
            get { return _material ?? (_material = new Material()); }
            set { _material = value; }
        }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }

    // The old engine's shortcut to the object's renderer.
    public partial class Component
    {
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
    }

    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public partial class MeshRenderer : Renderer { }

    public partial class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public float characterSize { get; set; } = 1f;
        public float lineSpacing { get; set; } = 1f;
        public Color color { get; set; } = Color.white;
    }
}
