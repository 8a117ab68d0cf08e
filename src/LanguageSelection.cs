/*
 * Fills an NGUI popup list with the known languages and selects the current one. It sets
 * Localization.language whenever the player picks another.
 */
using UnityEngine;

[RequireComponent (typeof (UIPopupList))]
[AddComponentMenu ("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour {
    UIPopupList mList;

    void Start () {
        mList = GetComponent<UIPopupList> ();

        // With no known languages the popup keeps its authored items, but a pick still changes the
        // language.
        if (Localization.knownLanguages != null) {
            mList.items.Clear ();

            for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i) {
                mList.items.Add (Localization.knownLanguages [i]);
            }

            mList.value = Localization.language;
        }

        EventDelegate.Add (mList.onChange, OnChange);
    }

    void OnChange () {
        Localization.language = UIPopupList.current.value;
    }
}
