/*
 * A collectible coin that drifts right at a fixed speed while bobbing on a sine wave around the
 * height it had in Awake. While enabled it adds itself to the JalnovexUpdate singleton, and
 * JalnovexUpdate() does the moving. Touches arrive from the coin's EventTrigger2D through Trigger,
 * which on the player hides the coin, stops its particle, plays a sound and credits
 * DataList.FlyingCoinValue.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlyingCoin : JalnovexBehavior, IJalnovexUpdate
{
    public EventTrigger2D coin;
    public PlaneParticle particle;
    [SerializeField]
    private GameObject coinObject;

    private float spawnHeight;
    private float curSwing;
    private Vector3 curPos;

    void Awake()
    {
        // Captured once, so every later y is measured from this height.
        spawnHeight = transform.position.y;
        coin.trigger2DEnter = Trigger;
    }

    private void OnEnable()
    {
        Singleton<JalnovexUpdate>.Instance.Add(this);
    }

    private void OnDisable()
    {
        Singleton<JalnovexUpdate>.Instance.Remove(this);
    }

    public void Set(bool active)
    {
        SetState(active);
    }

    public void SetState(bool active)
    {
        coinObject.SetActive(active);
        if (active)
            particle.ResetAndPlayParticle();
        else
            particle.StopParticle();
    }

    public void Trigger(Collider2D collider)
    {
        if (collider.gameObject.CompareTag("Player"))
        {
            SetState(false);
            SoundManager.PlaySFX("Coin");
            Singleton<GameManager>.Instance.CollectCoin(DataList.FlyingCoinValue);
        }
    }

    public void JalnovexUpdate()
    {
        curSwing += DataList.Gameplay_FlyingCoinSwing * Time.deltaTime;
        curPos = transform.position;
        curPos.x += DataList.Gameplay_FlyingCoinSpeed * Time.deltaTime;
        // y is set outright each frame, so it stays within spawnHeight plus or minus
        // Gameplay_FlyingCoinHeightOfSwing; curSwing grows by Gameplay_FlyingCoinSwing radians per
        // second.
        curPos.y = spawnHeight + Mathf.Sin(curSwing) * DataList.Gameplay_FlyingCoinHeightOfSwing;
        curPos.z = 0.0f;
        transform.position = curPos;
    }
}
