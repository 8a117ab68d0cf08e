/*
 * When the player enters this trigger, stores a value under key in the game manager's gameplayTag:
 * an existing entry is replaced or, with isIncreasement, concatenated or summed. A missing key is
 * added with the raw value.
 */
using UnityEngine;

public class ObstracleTag : MonoBehaviour
{

	public string key;
	public bool isIncreasement;

	public bool isStringValue;
	public string stringValue;

	public bool isIntValue;
	public int intValue;
	
	void OnTriggerEnter2D (Collider2D collider)
	{
		if (collider.CompareTag ("Player")) {

			Debug.Log("YEAH!");
			var g = Singleton<NewGameManager>.Instance;
			if(g.gameplayTag.ContainsKey(key)){
				if(isStringValue){
					if(isIncreasement){
						// The stored value must already be of the matching type, or this cast
						// throws. For example, "a" + "b" gives "ab", and 3 + intValue 2 gives 5.
						g.gameplayTag[key] = (string) g.gameplayTag[key] + stringValue;
					}
					else{
						g.gameplayTag[key] = stringValue;
					}
				}
				else if(isIntValue){
					if(isIncreasement){
						g.gameplayTag[key] = (int) g.gameplayTag[key] + intValue;
					}
					else{
						g.gameplayTag[key] = intValue;
					}
				}
			}
			else{
				// With neither isStringValue nor isIntValue set, nothing is stored.
				if(isStringValue)
					g.gameplayTag.Add(key, stringValue);
				else if(isIntValue)
					g.gameplayTag.Add(key, intValue);
			}
		}
	}
}
