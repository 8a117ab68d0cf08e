/*
 * Base for components that show a localized string on a text renderer. Subclasses override Set and
 * text, and share ProcessLocalizedString for plurals and {n} placeholders.
 */
using System;

using UnityEngine;

public abstract class LocalizationNode : MonoBehaviour {
    public string cacheText;
    LanguageCode cacheLang;

    public virtual string text {
        get {
            return string.Empty;
        }

        set {
            cacheText = value;
        }
    }

    public virtual void Set (string key, params string[] param) {

    }

    /// <summary>
    /// Each |*...*| segment is kept without its markers when the nearest {n} before it has a value
    /// above 1; otherwise it is removed with its markers. The last segment is handled first, and
    /// String.Format fills the placeholders afterwards. Example: "{0} apple|*s*|" with "3" gives "3
    /// apples", and with "1" gives "1 apple". Only one digit after { is read, and that parameter
    /// must parse as an integer.
    /// </summary>
    public virtual string ProcessLocalizedString (string text, params string[] param) {
        while (text.Contains ("*|")) {
            string contentString = text;

            int multiLastIndex = contentString.LastIndexOf ("*|") + "*|".Length;

            int paramIndexDigit = contentString.LastIndexOf ("{", multiLastIndex);

            int paramIndex = int.Parse (contentString [paramIndexDigit + 1].ToString ());

            if (int.Parse (param [paramIndex]) > 1) {
                contentString = contentString.Remove (multiLastIndex - 2, 2);

                multiLastIndex -= 2;

                contentString = contentString.Remove (contentString.LastIndexOf ("|*"), 2);

                multiLastIndex -= 2;
            } else {
                contentString = contentString.Remove (contentString.LastIndexOf ("|*"), multiLastIndex - contentString.LastIndexOf ("|*"));

                multiLastIndex = multiLastIndex - multiLastIndex - contentString.LastIndexOf ("|*");
            }

            text = contentString;
        }

        return String.Format (text, param);
    }
}
