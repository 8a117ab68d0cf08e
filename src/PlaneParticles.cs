/*
 * Keeps a smoke particle system with the plane. PlayParticle places it at the sum of the player
 * and smoke layers' local positions and starts it. Each Update then tracks the plane's height plus
 * the smoke offset while keeping its own x, or, after Force(true), copies the plane's position.
 * Both modes copy the plane's rotation. Force does nothing before PlayParticle, and StopParticle
 * halts tracking.
 */
using UnityEngine;

public class PlaneParticles : MonoBehaviour
{
	public ParticleSystem particle;
	bool init;
	Vector3 rootPlayerPosition;
	Vector3 rootSmokePosition;
	Transform playerPosition;
	
	delegate void UpdateAction();
	UpdateAction updateAction;
	
	void Update(){
		if (!init)
			return;

		updateAction();
	}

	void UpdateToLayer(){
		transform.position = new Vector3 (transform.position.x,
		                                  playerPosition.position.y + rootSmokePosition.y,
		                                 0);
		transform.rotation = playerPosition.rotation;
	}
	void UpdateToPlayer(){
		transform.position = playerPosition.position;
		transform.rotation = playerPosition.rotation;
	}
	
	void Init(){
		var g = Singleton<NewGameManager> .Instance;
		playerPosition = g.player.transform;
		
		//Record Starter Position
		rootPlayerPosition = g.layerPlayer.localPosition;
		rootSmokePosition = g.layerSmoke.localPosition;
		
		transform.position = new Vector3 (rootPlayerPosition.x + rootSmokePosition.x, 
		                                  rootPlayerPosition.y + rootSmokePosition.y, 
		                                  0);
	}
	
	public void StopParticle ()
	{
		init = false;
		particle.Stop ();
	}

	public void PlayParticle ()
	{
		Init ();		
		updateAction = UpdateToLayer;
		init = true;
		particle.Play ();
	}

	public void Force (bool toPlayer)
	{
		if(!init) return;
		
		if (toPlayer) {
			updateAction = UpdateToPlayer;
		} else {
			updateAction = UpdateToLayer;
		}
	}
}
