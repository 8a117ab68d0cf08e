// Stand-in for the UI kit's layout: UIGrid and UITable (Reposition lays out the active children), UIScrollView (moves its content under a clipping panel) and UICenterOnChild.
using System.Collections.Generic;
using UnityEngine;

public partial class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;
    public bool repositionNow;

    protected virtual void Start() { Reposition(); }

    protected virtual void Update()
    {
        if (repositionNow) Reposition();
    }

    /// <summary>Lines the children up in cells, maxPerLine to a row (Horizontal) or a column (Vertical).</summary>
    public void Reposition()
    {
        repositionNow = false;
        int x = 0, y = 0;
        foreach (Transform t in UITable.Children(transform, hideInactive))
        {
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, 0f - cellHeight * y, z)
                : new Vector3(cellWidth * y, 0f - cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}

public partial class UITable : MonoBehaviour
{
    public int columns;
    public Vector2 padding = Vector2.zero;
    public bool hideInactive = true;
    public bool repositionNow;

    protected virtual void Start() { Reposition(); }

    protected virtual void Update()
    {
        if (repositionNow) Reposition();
    }

    internal static List<Transform> Children(Transform parent, bool activeOnly)
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform t = parent.GetChild(i);
            if (!activeOnly || t.gameObject.activeSelf) list.Add(t);
        }
        return list;
    }

    /// <summary>Lays the children out in columns, each cell as large as the widget on it, from the top left down.</summary>
    public void Reposition()
    {
        repositionNow = false;
        List<Transform> list = Children(transform, hideInactive);
        int cols = columns > 0 ? columns : Mathf.Max(1, list.Count);
        float[] colWidth = new float[cols];
        float[] rowHeight = new float[(list.Count + cols - 1) / cols];
        for (int i = 0; i < list.Count; i++)
        {
            UIWidget w = list[i].GetComponent<UIWidget>();
            colWidth[i % cols] = Mathf.Max(colWidth[i % cols], w != null ? w.width : 0);
            rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], w != null ? w.height : 0);
        }
        float y = 0f;
        for (int row = 0; row < rowHeight.Length; row++)
        {
            float x = 0f;
            for (int col = 0; col < cols && row * cols + col < list.Count; col++)
            {
                Transform t = list[row * cols + col];
                t.localPosition = new Vector3(x + padding.x, 0f - (y + padding.y), t.localPosition.z);
                x += colWidth[col] + padding.x * 2f;
            }
            y += rowHeight[row] + padding.y * 2f;
        }
    }
}

public partial class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted }

    public Movement movement = Movement.Horizontal;
    public UIProgressBar horizontalScrollBar;
    public UIProgressBar verticalScrollBar;
    public Vector3 currentMomentum = Vector3.zero;
    /// <summary>Content bounds set by the game (centre and size in the panel's space); zero size = measured from the widgets.</summary>
    public Vector3 boundCenter;
    public Vector3 boundSize;
    public float dampenStrength = 9f;

    UIPanel mPanel;
    bool mStarted;
    bool mIgnoreCallbacks;
    Vector3 mStartPos;
    Vector2 mStartClip;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null) mPanel = NGUITools.AddMissingComponent<UIPanel>(gameObject);
            return mPanel;
        }
    }

    protected virtual void Awake()
    {
        mStartPos = transform.localPosition;
        mStartClip = panel.clipOffset;
    }

    protected virtual void Start()
    {
        mStarted = true;
        if (horizontalScrollBar != null) EventDelegate.Add(horizontalScrollBar.onChange, OnScrollBar);
        if (verticalScrollBar != null) EventDelegate.Add(verticalScrollBar.onChange, OnScrollBar);
        UpdateScrollbars();
    }

    public bool canMoveHorizontally { get { return movement != Movement.Vertical; } }
    public bool canMoveVertically { get { return movement != Movement.Horizontal; } }

    /// <summary>The content's bounds in the panel's space.</summary>
    public Bounds bounds
    {
        get
        {
            if (boundSize != Vector3.zero) return new Bounds(boundCenter, boundSize);
            bool any = false;
            Vector3 min = Vector3.zero, max = Vector3.zero;
            foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
            {
                if (!w.enabled || !w.gameObject.activeInHierarchy) continue;
                Vector3 pos = NGUITools.RelativePosition(w.transform, transform);
                Vector2 pv = w.pivotOffset;
                Vector3 lo = new Vector3(pos.x - pv.x * w.width, pos.y - pv.y * w.height, 0f);
                Vector3 hi = lo + new Vector3(w.width, w.height, 0f);
                min = any ? Vector3.Min(min, lo) : lo;
                max = any ? Vector3.Max(max, hi) : hi;
                any = true;
            }
            Bounds b = new Bounds();
            b.SetMinMax(min, max);
            return b;
        }
    }

    /// <summary>The visible rectangle in the panel's space: x, y = bottom-left, z, w = size.</summary>
    Vector4 View()
    {
        Vector4 clip = panel.baseClipRegion;
        Vector2 offset = panel.clipOffset;
        return new Vector4(clip.x + offset.x - clip.z * 0.5f, clip.y + offset.y - clip.w * 0.5f, clip.z, clip.w);
    }

    /// <summary>Moves the content by relative (the clip region moves the other way, staying in place on screen).</summary>
    public virtual void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        Vector2 co = panel.clipOffset;
        co.x -= relative.x;
        co.y -= relative.y;
        panel.clipOffset = co;
        UpdateScrollbars();
    }

    /// <summary>Scrolls so that the view sits at x (0 left .. 1 right) and y (0 top .. 1 bottom) of the content.</summary>
    public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        Bounds b = bounds;
        Vector4 view = View();
        Vector3 rel = Vector3.zero;
        float rangeX = b.size.x - view.z, rangeY = b.size.y - view.w;
        if (canMoveHorizontally && rangeX > 0f) rel.x = view.x - (b.min.x + Mathf.Clamp01(x) * rangeX);
        if (canMoveVertically && rangeY > 0f) rel.y = (view.y + view.w) - (b.max.y - Mathf.Clamp01(y) * rangeY);
        mIgnoreCallbacks = !updateScrollbars;
        try { MoveRelative(rel); }
        finally { mIgnoreCallbacks = false; }
        if (!updateScrollbars) UpdateScrollbars();
    }

    public void UpdateScrollbars()
    {
        if (mIgnoreCallbacks) return;
        Bounds b = bounds;
        Vector4 view = View();
        float rangeX = b.size.x - view.z, rangeY = b.size.y - view.w;
        mIgnoreCallbacks = true;
        try
        {
            if (horizontalScrollBar != null && rangeX > 0f) horizontalScrollBar.value = (view.x - b.min.x) / rangeX;
            if (verticalScrollBar != null && rangeY > 0f) verticalScrollBar.value = (b.max.y - view.y - view.w) / rangeY;
        }
        finally { mIgnoreCallbacks = false; }
    }

    /// <summary>Moves the content to match the scroll bars.</summary>
    public void UpdatePosition()
    {
        SetDragAmount(horizontalScrollBar != null ? horizontalScrollBar.value : 0f,
            verticalScrollBar != null ? verticalScrollBar.value : 0f, false);
    }

    /// <summary>Puts the content back where it started and stops it.</summary>
    public void ResetPosition()
    {
        currentMomentum = Vector3.zero;
        Vector3 rel = mStartPos - transform.localPosition;
        MoveRelative(rel);
        panel.clipOffset = mStartClip;
        UpdateScrollbars();
    }

    /// <summary>Moves made here are immediate: no spring runs that could be stopped.</summary>
    public void DisableSpring() { }

    void OnScrollBar()
    {
        if (mIgnoreCallbacks || !mStarted) return;
        SetDragAmount(horizontalScrollBar != null ? horizontalScrollBar.value : 0f,
            verticalScrollBar != null ? verticalScrollBar.value : 0f, false);
    }

    /// <summary>Momentum (in the panel's units) is spent over the following frames, then the view is kept within the content.</summary>
    protected virtual void LateUpdate()
    {
        if (currentMomentum == Vector3.zero) return;
        Vector3 m = currentMomentum;
        if (!canMoveHorizontally) m.x = 0f;
        if (!canMoveVertically) m.y = 0f;
        m.z = 0f;
        float k = 1f - Mathf.Exp(-dampenStrength * Time.unscaledDeltaTime);
        Vector3 step = m * k;
        currentMomentum = step.sqrMagnitude < 1e-6f ? Vector3.zero : currentMomentum - step;
        MoveRelative(step);
        RestrictWithinBounds();
    }

    public void RestrictWithinBounds()
    {
        Bounds b = bounds;
        Vector4 view = View();
        float rangeX = b.size.x - view.z, rangeY = b.size.y - view.w;
        float x = rangeX > 0f ? (view.x - b.min.x) / rangeX : 0f;
        float y = rangeY > 0f ? (b.max.y - view.y - view.w) / rangeY : 0f;
        if (x < 0f || x > 1f || y < 0f || y > 1f) SetDragAmount(x, y, false);
    }
}

public partial class UICenterOnChild : MonoBehaviour
{
    GameObject mCentered;

    public GameObject centeredObject { get { return mCentered; } }

    protected virtual void Start() { Recenter(); }

    /// <summary>Scrolls the parent scroll view so that the active child nearest the view's centre sits at it.</summary>
    public void Recenter()
    {
        UIScrollView sv = NGUITools.FindInParents<UIScrollView>(transform);
        if (sv == null) return;
        Vector4 clip = sv.panel.baseClipRegion;
        Vector3 center = new Vector3(clip.x, clip.y, 0f) + (Vector3)sv.panel.clipOffset;
        Transform best = null;
        float bestDist = float.MaxValue;
        foreach (Transform t in UITable.Children(transform, true))
        {
            Vector3 d = NGUITools.RelativePosition(t, sv.transform) - center;
            d.z = 0f;
            if (d.sqrMagnitude < bestDist)
            {
                bestDist = d.sqrMagnitude;
                best = t;
            }
        }
        mCentered = best != null ? best.gameObject : null;
        if (best == null) return;
        Vector3 rel = center - NGUITools.RelativePosition(best, sv.transform);
        if (!sv.canMoveHorizontally) rel.x = 0f;
        if (!sv.canMoveVertically) rel.y = 0f;
        rel.z = 0f;
        sv.MoveRelative(rel);
    }
}
