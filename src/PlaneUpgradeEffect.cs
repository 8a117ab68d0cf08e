/*
 * Plays a vertical sweep over a sprite by swapping its atlas to an effect material and lerping the
 * shader's _Length value between the two edges of the sprite's atlas rectangle. When the sweep
 * ends, or the object is disabled, the value is zeroed and the original material is restored.
 * StartAnimation begins the sweep, and Update advances it each frame.
 */
using UnityEngine;
using System.Collections;

public class PlaneUpgradeEffect : MonoBehaviour {

	public Material effectMaterial;
	public Material originalPlaneMaterial;
		
	public float transitionSpeed = 0.5f;

	UISprite sprite;
	UIWidget widget;

	float startLerpingHeight;
	float endLerpingHeight;

	UISpriteData spriteDetails;

	float currentDuration ;

	bool isAnim;

	// Use this for initialization
		void Start () {

		sprite = gameObject.GetComponent<UISprite>();
		widget = gameObject.GetComponent<UIWidget>();
	
	}

	void OnEnable(){
	
		// Waiting until the end of the frame gives Start, which assigns sprite, a chance to run
		// first.
		StartCoroutine(SetNewMat());
	}

	void OnDisable(){
	
		ResetLerp();
	}

	public void StartAnimation(){
		isAnim = true;
	}


	IEnumerator SetNewMat(){

		yield return new WaitForEndOfFrame();
		spriteDetails = sprite.GetAtlasSprite();
		// Example: sprite y 64 and height 32 in a 256-high texture give end 0.75 and start 0.625.
		endLerpingHeight = 1f- ((float)spriteDetails.y / (float)sprite.mainTexture.height );
		startLerpingHeight = 1f - ((float)(spriteDetails.y + spriteDetails.height) / (float)sprite.mainTexture.height );
		sprite.atlas.spriteMaterial = effectMaterial;

	}
	
	// Update is called once per frame
	void Update () {
		if(isAnim)
		Lerp();	
	}

	void Lerp(){

		if(currentDuration < 1f){
			// The effect material is reapplied on the first step of each sweep.
			if(currentDuration == 0f)
				sprite.atlas.spriteMaterial = effectMaterial;
			// At transitionSpeed 0.5 the sweep takes about two seconds.
			currentDuration += Time.deltaTime * transitionSpeed;

			float heightVal = Mathf.Lerp(startLerpingHeight, endLerpingHeight, currentDuration);
			sprite.drawCall.dynamicMaterial.SetFloat("_Length",heightVal);
			
		}
		else{
			ResetLerp();
        }
	}

	void ResetLerp(){
		currentDuration = 0f;
		isAnim = false;		
		sprite.material.SetFloat("_Length",0f);
		sprite.atlas.spriteMaterial = originalPlaneMaterial;
	}
}
