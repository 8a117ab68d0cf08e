/*
 * Shows a localized string on an NGUI UILabel. Set looks up the key through GarnoviaLocalization
 * and keeps the raw result in cacheText. It applies the first settings entry whose lang matches
 * the current language, then writes the processed string through the text property, which reads
 * and writes the label directly.
 */
using UnityEngine;

public class LocalizationNodeNGUI : LocalizationNode {
    public LocalizationAttributeNGUI[] settings;
    UILabel mLabel;

    public override void Set (string key, params string[] param) {
        if (mLabel == null) {
            mLabel = GetComponent<UILabel> ();
        }

        cacheText = GarnoviaLocalization.Get (key);

        // Only the first matching entry is used; with no match the label keeps its current font,
        // size and spacing. Spacing values are truncated to int.
        for (int i = 0; i < settings.Length; i++) {
            if (GarnoviaLocalization.CurrentLanguage == settings [i].lang) {
                mLabel.bitmapFont = settings [i].fontNGUI;
                mLabel.fontSize = settings [i].size;
                mLabel.spacingX = (int)settings [i].spacing.x;
                mLabel.spacingY = (int)settings [i].spacing.y;
                break;
            }
        }

        // Without parameters the raw string is shown as looked up, so plural markers and
        // placeholders are not processed.
        if (param.Length > 0) {
            text = ProcessLocalizedString (cacheText, param);
        } else {
            text = cacheText;
        }
    }

    public override string text {
        get {
            if (mLabel == null) {
                mLabel = GetComponent<UILabel> ();
            }

            return mLabel.text;
        }

        set {
            if (mLabel == null) {
                mLabel = GetComponent<UILabel> ();
            }

            mLabel.text = value;
        }
    }

    public override string ProcessLocalizedString (string text, params string[] param) {
        return base.ProcessLocalizedString (text, param);
    }
}
