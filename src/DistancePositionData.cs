/// <summary>
/// To Fitting diverse and manipulate score board UI of player in gameplay and result UI.
/// </summary>
public class DistancePositionData
{
    /// <summary>
    /// Target Type of data in UI for detection.
    /// </summary>
    public DistancePositionType type;
    /// <summary>
    /// Position rank of player score
    /// </summary>
    public int position;
    /// <summary>
    /// The score that player has done.
    /// </summary>
    public float score;
    /// <summary>
    /// The player name (type <see cref="DistancePositionType.player"/>) or the ghost name (type <see cref="DistancePositionType.otherPlayer"/>).
    /// </summary>
    public string name;
}
