using System.Collections.Generic;

public class GameplayDataSet
{
    public int worldID;
    public int worldDistance;
    public int coinsCollected;
    public float playtime;

    public static GameplayData Mix(GameplayData gp, GameplayDataSet gs)
    {
        gp.worldDistance = gs.worldDistance;
        gp.coinsCollected = gs.coinsCollected;
        gp.playtime = gs.playtime;
        return gp;
    }

    public static GameplayDataSet Log(int worldID, int dist, int coins, float playtime)
    {
        return new GameplayDataSet
        {
            worldID = worldID,
            worldDistance = dist,
            coinsCollected = coins,
            playtime = playtime
        };
    }

    public static GameplayDataSet Merge(List<GameplayDataSet> list, int worldID)
    {
        GameplayDataSet gs = new GameplayDataSet();

        list.ForEach(x => {
            if (x.worldID == worldID)
            {
                gs.worldID = x.worldID;
                gs.worldDistance = x.worldDistance;
                gs.coinsCollected = x.coinsCollected;
                gs.playtime = x.playtime;
            }
        });

        return gs;
    }

}
