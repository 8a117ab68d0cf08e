/*
 * Abstract base for a mission: public fields hold its ID, coin and plane rewards, time length and
 * progress, and virtual hooks for setup, success, failure and end-of-play events do nothing by
 * default.
 */
using UnityEngine;

public abstract class MissionAttribute
{
    public string missionID;
    public int missionRewardCoins;
    public int[] missionRewardPlanes;
    public int missionTimeLength;

    public float missionProgressPercentage;
    public float missionProgressCurrent;
    /// <summary>
    /// Null unless a subclass assigns it, since nothing here sets it.
    /// </summary>
    protected PlayerMission cacheMission;

    protected MissionAttribute() { }

    /* Trigger functions */
    public virtual void OnMissionSetup()
    {
    }

    public virtual void OnMissionSucceed()
    {
    }

    public virtual void OnMissionFailed()
    {
    }

    /// <summary>
    /// The three player hooks take the same stage, plane, world and gameplay data.
    /// </summary>
    public virtual void OnPlayerFinish(NewStageProperty stageProperty, NewPlaneProperty planeProperty, NewWorldProperty worldProperty, GameplayData gameplayData)
    {
    }

    public virtual void OnPlayerCrash(NewStageProperty stageProperty, NewPlaneProperty planeProperty, NewWorldProperty worldProperty, GameplayData gameplayData)
    {
    }

    public virtual void OnPlayerExitGameplay(NewStageProperty stageProperty, NewPlaneProperty planeProperty, NewWorldProperty worldProperty, GameplayData gameplayData)
    {
    }

    /* Mission information */
    public virtual bool IsMissionInProgress()
    {
        // By default a mission is never in progress or succeeded, and both progress values are
        // zero.
        return false;
    }

    public virtual bool IsMissionSucceed()
    {
        return false;
    }

    public virtual float GetCurrentProgress()
    {
        return 0.0f;
    }

    public virtual float GetGoalProgress()
    {
        return 0.0f;
    }
}
