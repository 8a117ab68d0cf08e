/*
 * Shows a localized string on a TextMesh. Set looks up the key through GarnoviaLocalization and
 * keeps the raw result in cacheText. It applies the first settings entry for the current language,
 * then writes the processed string through the text property to the TextMesh. Components are
 * fetched lazily on first use.
 */
using UnityEngine;

public class LocalizationNodeTextMesh : LocalizationNode {
    public LocalizationAttributeTextMesh[] settings;
    TextMesh mTextMesh;
    MeshRenderer mMeshRenderer;

    public override void Set (string key, params string[] param) {
        if (mTextMesh == null) {
            mTextMesh = GetComponent<TextMesh> ();
        }

        if (mMeshRenderer == null) {
            mMeshRenderer = GetComponent<MeshRenderer> ();
        }

        cacheText = GarnoviaLocalization.Get (key);

        // The first matching entry swaps the font and also sets the renderer's material to that
        // font's material, so the mesh draws with the new font's glyph texture; with no match
        // nothing changes.
        for (int i = 0; i < settings.Length; i++) {
            if (GarnoviaLocalization.CurrentLanguage == settings [i].lang) {
                mTextMesh.font = settings [i].fontTTF;
                mTextMesh.characterSize = settings [i].size;
                mTextMesh.lineSpacing = settings [i].lineSpacing;
                mMeshRenderer.material = settings [i].fontTTF.material;
                break;
            }
        }

        // Without parameters the looked-up string is shown as is, so plural markers and {n}
        // placeholders stay visible.
        if (param.Length > 0) {
            text = text = ProcessLocalizedString (cacheText, param);
        } else {
            text = cacheText;
        }
    }

    public override string text {
        get {
            if (mTextMesh == null) {
                mTextMesh = GetComponent<TextMesh> ();
            }

            return mTextMesh.text;
        }

        set {
            if (mTextMesh == null) {
                mTextMesh = GetComponent<TextMesh> ();
            }

            mTextMesh.text = value;
        }
    }

    public override string ProcessLocalizedString (string text, params string[] param) {
        return base.ProcessLocalizedString (text, param);
    }
}
