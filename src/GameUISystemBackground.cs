/*
 * Turns a backdrop group on or off, setting its sprite's opacity on show (0.5 by default); it
 * switches instantly, with no tween or IsShowing state.
 */
using DG.Tweening;
using UnityEngine;

public class GameUISystemBackground : JalnovexBehavior
{
    [SerializeField] private GameObject group;
    [SerializeField] private UISprite sprite;

    private void Awake ()
    {
        GameUI<GameUISystemBackground>.Instance = this;
    }

    public void Show (float alpha = 0.5f)
    {
        group.SetActive(true);
        sprite.alpha = alpha;
    }

    public void Hide ()
    {
        group.SetActive(false);
    }
}
