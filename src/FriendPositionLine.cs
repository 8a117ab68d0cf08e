/*
 * Moves the marker to world x equal to pos and labels it with the friend's name above the distance
 * in metres; a pos of zero or less hides it instead.
 */
using UnityEngine;

public class FriendPositionLine : JalnovexBehavior
{
    private const string LOCALIZE_FRIENDDIST = "{0}\n{1} m";

    [SerializeField]
    private LocalizationNode LCK_FriendPosition;

    public void Show(string name, int pos)
    {
        if (pos <= 0)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);

        transform.position = new Vector3(pos, 0.0f, 0.0f);
        LCK_FriendPosition.text = string.Format(LOCALIZE_FRIENDDIST, name, pos);

    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
