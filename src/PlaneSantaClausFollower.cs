/*
 * Each frame, moves a fraction Time.deltaTime*10 of the way toward follow, which gives a lagging
 * trail, and turns to face follow's parent.
 */
using UnityEngine;

public class PlaneSantaClausFollower : MonoBehaviour
{
	public Transform follow;
	private float mspeed = 10f;

	void Update(){
		transform.position = Vector3.Lerp(transform.position,follow.transform.position,Time.deltaTime * mspeed);
		
		var direc = follow.transform.parent.position - transform.position;
		float degree = Mathf.Atan2 (direc.y, direc.x) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.AngleAxis (degree, Vector3.forward);
	}
}
