/*
 * A text component that picks the font and size for the current language, then shows a localized
 * string. Set gets the string from GarnoviaLocalization and finds the first index whose language
 * equals the current one. It applies the font and size from that same index, then writes the text
 * to a UILabel or a TextMesh, depending on isNGUI. The text property only reads or writes the raw
 * text, without lookup or font changes.
 */
using UnityEngine;

public class LocalizationKey : MonoBehaviour
{
    /// <summary>
    /// These arrays are parallel: fontSize[i] and the font array for the active type belong to
    /// language[i].
    /// </summary>
    public LanguageCode[] language;
    public int[] fontSize;

    public bool isNGUI = false;
    public UIFont[] NGUIFont;
    public Font[] TTFont;

    public void Set(string key, params string[] param)
    {
		string str = GarnoviaLocalization.Get(key);
		LanguageCode curLang = GarnoviaLocalization.CurrentLanguage;

        if (isNGUI)
        {
            UILabel label = this.GetComponent<UILabel>();
            // If no entry matches, the label keeps its current font and size, but the text is
            // still set.
            for (int i = 0; i < language.Length; i++)
            {
                if (curLang == language[i])
                {
                    label.bitmapFont = NGUIFont[i];
                    label.fontSize = fontSize[i];

                    break;
                }
            }
            // With arguments, str is a composite format string: "{0} gold" with "5" gives "5
            // gold".
            if (param.Length > 0)
                label.text = string.Format(str, param);
            else
                label.text = str;
        }
        else
        {
            TextMesh textmesh = this.GetComponent<TextMesh>();
            MeshRenderer meshrenderer = this.GetComponent<MeshRenderer>();
            for (int i = 0; i < language.Length; i++)
            {
                if (curLang == language[i])
                {
                    textmesh.font = TTFont[i];
                    // Sizes are stored in tenths, so 3 becomes a characterSize of 0.3.
                    textmesh.characterSize = fontSize[i] / 10.0f;
                    // The renderer's material is swapped to the font's material so it draws the
                    // new font's glyph texture.
                    meshrenderer.material = TTFont[i].material;

                    break;
                }
            }

            if (param.Length > 0)
                textmesh.text = string.Format(str, param);
            else
                textmesh.text = str;
        }
    }

    public string text
    {
        get
        {
            if (isNGUI)
            {
                UILabel label = this.GetComponent<UILabel>();
                return label.text;
            }
            else
            {
                TextMesh textmesh = this.GetComponent<TextMesh>();
                return textmesh.text;
            }
        }
        set
        {
            if (isNGUI)
            {
                UILabel label = this.GetComponent<UILabel>();
                label.text = value;
            }
            else
            {
                TextMesh textmesh = this.GetComponent<TextMesh>();
                textmesh.text = value;
            }
        }
    }
}
