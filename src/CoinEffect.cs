/*
 * Shows a floating coin-count label at a world position, which rises one unit while fading out
 * over one second and then deactivates itself.
 */
using DG.Tweening;
using UnityEngine;

public class CoinEffect : JalnovexBehavior
{
    [SerializeField]
    private TextMesh tMesh;
    [SerializeField]
    private LocalizationNode popupText;

    private const float speed = 1;

    public void Set(Vector3 position, int number)
    {
        gameObject.SetActive(true);
        // Any number of 1 or less, including zero or a negative number, uses the singular key with
        // no count.
        if (number > 1)
            popupText.Set("PLUS_X_COINS", number.ToString());
        else
            popupText.Set("PLUS_X_COIN");

        Sequence mySequence = DOTween.Sequence();
        transform.position = position;
        tMesh.color = new Color32(255,255,255,255);
        // SetRelative makes the move upward from the current position. The fade is joined so that
        // it runs at the same time, and the callback deactivates the object only after both
        // finish.
        mySequence.Append(transform.DOMove(Vector3.up*speed, speed).SetRelative());
        mySequence.Join(DOTween.To(() => tMesh.color, x => tMesh.color = x, new Color32(255, 255, 255, 0), speed));
        mySequence.AppendCallback(() => 
        {
            gameObject.SetActive(false);
        });
        mySequence.PlayForward();
    }
}
