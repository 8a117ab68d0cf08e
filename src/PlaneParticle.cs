/*
 * Stops, plays or restarts every particle system in the list together; a restart turns each
 * system's object off and on before calling Play.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlaneParticle : JalnovexBehavior {

	public List<ParticleSystem> particles;

	public void StopParticle() {
		particles.ForEach(x => { x.Stop(); });
	}

	public void PlayParticle() {
		particles.ForEach(x => { x.Play(); });
	}

	public void ResetAndPlayParticle() {
		particles.ForEach(x => { x.gameObject.SetActive(false); x.gameObject.SetActive(true); x.Play(); });
	}
}
