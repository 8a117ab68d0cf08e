/*
 * Cycles an NGUI widget's color through colorList, switching after each time seconds of unscaled
 * time, so it keeps blinking while the game is paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBlinkColor : MonoBehaviour
{
    public UIWidget mWidget;
    public UnityEngine.Color[] colorList;
    public float time = 1f;

    private float curTime;
    private int colorIndex;

    // Use this for initialization
    void Start()
    {
        if (mWidget == null)
        {
            mWidget = GetComponent<UIWidget>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (curTime > time)
        {
            curTime = 0;
            // The index advances before the color is applied, so after OnEnable the first switch
            // shows colorList[1].
            colorIndex++;
            if (colorIndex >= colorList.Length)
            {
                colorIndex = 0;
            }
            mWidget.color = colorList[colorIndex];
        }
        else
        {
            curTime += Time.unscaledDeltaTime;
        }
    }

    void OnEnable()
    {
        curTime = 0;
        colorIndex = 0;
    }
}
