// Stand-in for the UI kit's input elements: UIButton, UIEventTrigger, UIProgressBar, UISlider, UIScrollBar, UIPopupList, UIDragScrollView.
using System.Collections.Generic;
using UnityEngine;

public partial class UIButton : MonoBehaviour
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public Color disabledColor = Color.grey;
    [SerializeField] bool mEnabled = true;
    bool mInit;
    Color mDefaultColor = Color.white;

    /// <summary>The widget's colour while the button is enabled (taken from the widget at first use).</summary>
    public Color defaultColor
    {
        get { Init(); return mDefaultColor; }
        set { Init(); mDefaultColor = value; UpdateColor(); }
    }

    public bool isEnabled
    {
        get { return enabled && mEnabled; }
        set { Init(); mEnabled = value; UpdateColor(); }
    }

    void Init()
    {
        if (mInit) return;
        mInit = true;
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) mDefaultColor = w.color;
    }

    void UpdateColor()
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.color = mEnabled ? mDefaultColor : disabledColor;
    }

    /// <summary>A tap on the button: runs onClick while the button is enabled.</summary>
    public virtual void OnClick()
    {
        if (current != null || !isEnabled || !gameObject.activeInHierarchy) return;
        current = this;
        try { EventDelegate.Execute(onClick); }
        finally { current = null; }
    }
}

public partial class UIEventTrigger : MonoBehaviour
{
    public static UIEventTrigger current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    public virtual void OnClick()
    {
        if (current != null || !enabled) return;
        current = this;
        try { EventDelegate.Execute(onClick); }
        finally { current = null; }
    }
}

public partial class UIProgressBar : MonoBehaviour
{
    public static UIProgressBar current;

    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] protected float mValue = 1f;

    /// <summary>0 to 1; a change runs onChange while the bar is active.</summary>
    public float value { get { return mValue; } set { Set(value, true); } }

    protected void Set(float val, bool notify)
    {
        val = Mathf.Clamp01(val);
        if (mValue == val) return;
        mValue = val;
        if (notify && NGUITools.GetActive(this) && EventDelegate.IsValid(onChange))
        {
            UIProgressBar old = current;
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = old; }
        }
    }
}

public partial class UISlider : UIProgressBar { }

public partial class UIScrollBar : UISlider { }

public partial class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] string mSelectedItem;

    /// <summary>The chosen item; a change runs onChange.</summary>
    public string value
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem == value) return;
            mSelectedItem = value;
            if (mSelectedItem == null) return;
            UIPopupList old = current;
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = old; }
        }
    }
}

public partial class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    protected virtual void Start()
    {
        if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(transform);
    }
}
