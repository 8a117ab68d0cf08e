// Stand-in for the UI kit's drawn elements: UIRect, UIWidget, UILabel, UISprite, UITexture, UI2DSprite, UIPanel, UIAtlas, UISpriteData, UIFont, UIDrawCall (state only, nothing is drawn).
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract partial class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    /// <summary>The nearest UIRect above this one, whose alpha multiplies this one's.</summary>
    public UIRect parent { get { return NGUITools.FindInParents<UIRect>(transform.parent); } }

    public float finalAlpha
    {
        get
        {
            UIRect p = parent;
            return p != null ? alpha * p.finalAlpha : alpha;
        }
    }
}

public partial class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth;
    [SerializeField] protected Texture mTexture;
    [SerializeField] protected Material mMat;

    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
    public int width { get { return mWidth; } set { mWidth = Mathf.Max(2, value); } }
    public int height { get { return mHeight; } set { mHeight = Mathf.Max(2, value); } }
    public int depth { get { return mDepth; } set { mDepth = value; } }

    /// <summary>Where the pivot sits inside the widget: (0,0) bottom-left to (1,1) top-right.</summary>
    public Vector2 pivotOffset { get { int p = (int)mPivot; return new Vector2(p % 3 * 0.5f, 1f - p / 3 * 0.5f); } }

    public virtual Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
    public virtual Material material { get { return mMat; } set { mMat = value; } }

    public virtual void MakePixelPerfect()
    {
        Texture tex = mainTexture;
        if (tex == null) return;
        width = tex.width;
        height = tex.height;
    }
}

public partial class UILabel : UIWidget
{
    [SerializeField] string mText = "";
    [SerializeField] UIFont mFont;
    [SerializeField] int mFontSize = 16;
    [SerializeField] int mSpacingX;
    [SerializeField] int mSpacingY;

    public string text { get { return mText; } set { mText = value ?? ""; } }
    public UIFont bitmapFont { get { return mFont; } set { mFont = value; } }
    public int fontSize { get { return mFontSize; } set { mFontSize = Mathf.Clamp(value, 0, 256); } }
    public int spacingX { get { return mSpacingX; } set { mSpacingX = value; } }
    public int spacingY { get { return mSpacingY; } set { mSpacingY = value; } }
}

public partial class UISprite : UIWidget
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName;
    [SerializeField] float mFillAmount = 1f;

    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }

    public UISpriteData GetAtlasSprite() { return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null; }

    public override Texture mainTexture { get { return mAtlas != null ? mAtlas.texture : null; } }
    public override Material material { get { return mAtlas != null ? mAtlas.spriteMaterial : null; } }

    /// <summary>The draw call renders with the atlas' current material.</summary>
    public UIDrawCall drawCall { get { return new UIDrawCall { dynamicMaterial = material }; } }

    public override void MakePixelPerfect()
    {
        UISpriteData sp = GetAtlasSprite();
        if (sp == null) return;
        width = sp.width;
        height = sp.height;
    }
}

public partial class UITexture : UIWidget { }

public partial class UI2DSprite : UIWidget
{
    [SerializeField] Sprite mSprite;

    public Sprite sprite2D { get { return mSprite; } set { mSprite = value; } }
}

public partial class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;
    [SerializeField] Vector2 mClipOffset;
    [SerializeField] Vector4 mClipRange;
    [SerializeField] int mDepth;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }

    /// <summary>The clipped area in the panel's space: x, y = centre, z, w = width, height.</summary>
    public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
}

public partial class UIAtlas : MonoBehaviour
{
    [SerializeField] Material material;
    [SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();

    public Material spriteMaterial { get { return material; } set { material = value; } }
    public List<UISpriteData> spriteList { get { return mSprites; } set { mSprites = value; } }
    public Texture texture { get { return material != null ? material.mainTexture : null; } }

    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        foreach (UISpriteData sp in mSprites)
            if (sp != null && sp.name == name) return sp;
        return null;
    }
}

[Serializable]
public partial class UISpriteData
{
    public string name = "Sprite";
    public int x;
    public int y;
    public int width;
    public int height;
}

public partial class UIFont : MonoBehaviour { }

public partial class UIDrawCall
{
    public Material dynamicMaterial;
}
