/*
 * Fills one leaderboard row from a LeaderboardScore. An entry is drawn as an empty slot, a lone
 * dot, or a full row with rank, name, score, plane icon, a trophy for the top three when allowed
 * and, for Facebook boards, a profile picture loaded asynchronously. The player's own entry gets a
 * distinct background through SetColor.
 */
using UnityEngine;

public class LeaderBoardElement : JalnovexBehavior
{
    private const string TROPHY_GOLD = "cup_gold";
    private const string TROPHY_SILVER = "cup_silver";
    private const string TROPHY_BRONZE = "cup_bronze";

    //REFERENCE
    [SerializeField] private GameObject field;
    [SerializeField] private GameObject dot;
    [SerializeField] private GameObject trophy;
    [SerializeField] private UILabel rankLabel;
    [SerializeField] private UISprite trophySprite;
    [SerializeField] private UISprite planeSprite;
    [SerializeField] private UITexture profilePicture;
    [SerializeField] private UILabel playerNameLabel;
    [SerializeField] private UILabel scoreLabel;
    [SerializeField] private Color color1;
    [SerializeField] private Color color2;
    [SerializeField] private Color colorSelf;
    [SerializeField] private UISprite background;

    private string pictureUrl;

    public void Set (LeaderboardScore elem, bool isFacebook = false)
    {
        // Null entries hide both the row and the dot, leaving the slot blank.
        if (elem.isNull)
        {
            field.SetActive (false);
            dot.SetActive (false);
        }
        else if (elem.isDot)
        {
            field.SetActive (false);
            dot.SetActive (true);
        }
        else
        {
            field.SetActive (true);
            dot.SetActive (false);
            if (elem.isShowTrophy)
            {
                // Trophies exist only for ranks 1 to 3; any other rank, or an entry without
                // isShowTrophy, hides the trophy.
                if (elem.rank == 1)
                {
                    trophy.SetActive (true);
                    trophySprite.spriteName = TROPHY_GOLD;
                }
                else if (elem.rank == 2)
                {
                    trophy.SetActive (true);
                    trophySprite.spriteName = TROPHY_SILVER;
                }
                else if (elem.rank == 3)
                {
                    trophy.SetActive (true);
                    trophySprite.spriteName = TROPHY_BRONZE;
                }
                else
                {
                    trophy.SetActive (false);
                }
            }
            else
            {
                trophy.SetActive(false);
            }
            playerNameLabel.text = elem.name;
            // Formats with group separators and no decimals, e.g. 1234567 shows as 1,234,567 under
            // an English culture.
            scoreLabel.text = elem.score.ToString ("#,##0");
            rankLabel.text = elem.rank.ToString ();

            // Looks the plane up by id in the GameData plane list; Find returns null when no plane
            // matches.
            NewPlaneProperty plane = Singleton<GameData>.Instance.planeData.PlaneList.Find((x) => x.PlaneID == elem.planeID);

            if (isFacebook)
            {
                AssignProfilePicture (elem.facebookID, plane);
            }
            else
            {
                profilePicture.gameObject.SetActive (false);
                // Without a picture, the rank label is re-pivoted to bottom-left at a width of 26.
                rankLabel.pivot = UIWidget.Pivot.BottomLeft;
                rankLabel.width = 26;
            }

            // An unknown plane id falls back to a fixed sprite name.
            if (plane != null)
                planeSprite.spriteName = plane.PlaneName;
            else
                planeSprite.spriteName = "RedOne";
            // Only the player's own row is recoloured here; other rows keep whatever background
            // SetColor last gave them.
            if (elem.isMe)
            {
                SetColor (2);
            }
        }
    }

    private void AssignProfilePicture(string fbUserId, NewPlaneProperty plane)
    {
        string url = "https://graph.facebook.com/" + fbUserId + "/picture?type=square";
        profilePicture.gameObject.SetActive(true);
        // The latest requested URL is stored so that a slow download for an earlier user,
        // finishing after this row was given someone else, fails the comparison in the callback
        // and is discarded.
        pictureUrl = url;
        Singleton<JalnovexFacebookAPI>.Instance.GetPictureProfileFromURLAsync(url, (isSuccess, texture) =>
        {
            if (isSuccess && texture != null && pictureUrl == url)
            {
                profilePicture.mainTexture = texture;
            }
        });
    }

    /// <summary>
    /// 0 selects color1, 1 selects color2, and any other id selects colorSelf.
    /// </summary>
    public void SetColor (int id)
    {
        if (id == 0)
        {
            background.color = color1;
        }
        else if (id == 1)
        {
            background.color = color2;
        }
        else
        {
            background.color = colorSelf;
        }
    }
}
