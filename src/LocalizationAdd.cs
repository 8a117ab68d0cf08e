/*
 * An editor tool that appends one more language entry to every LocalizationKey in the scene.
 * FindAllLocalizationKey fills keyList first. AddType or AddTypeTwo then walk that list and append
 * lang, a font size and a font to each key's arrays. All of these arrays grow by one together, so
 * index i keeps belonging to language[i]. The Add methods do nothing until keyList has entries,
 * and running one twice appends the same language twice.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalizationAdd : MonoBehaviour {
    
    public LanguageCode lang;
    public int defaultFontSize;
	public UIFont NGUIFont;
    public Font TTFont;

    public List<LocalizationKey> keyList = new List<LocalizationKey>();

    [ContextMenu("Find all Localization Key")]
    public void FindAllLocalizationKey()
    {
        // The list is replaced rather than added to, so keys collected by an earlier run are
        // dropped.
        keyList = new List<LocalizationKey>();

        // Only active objects in the loaded scenes are returned, so keys on inactive objects get
        // no new entry.
        object[] keysObj = FindObjectsOfType(typeof(LocalizationKey));
		Debug.Log("Find all Localization Key| Size: " + keysObj.Length);

        foreach (Object obj in keysObj)
        {
            keyList.Add((LocalizationKey)obj);
        }
    }

    [ContextMenu("Add Type")]
    public void AddType()
    {
        if (keyList == null || keyList.Count == 0)
        {
            return;
        }

        foreach (LocalizationKey key in keyList)
        {
            List<LanguageCode> llist = new List<LanguageCode>();
            for (int j = 0; j < key.language.Length; j++)
            {
                llist.Add(key.language[j]);
            }
            // The new language lands at the old array length; a key that had two languages gets it
            // at index 2, and the size and font appended below must land at that index too.
            llist.Add(this.lang);
            key.language = llist.ToArray();


            List<int> flist = new List<int>();
            for (int j = 0; j < key.fontSize.Length; j++)
            {
                flist.Add(key.fontSize[j]);
            }

            // The label's current size becomes the size for the new language; defaultFontSize is
            // used only when the component is missing.
            if (key.isNGUI)
            {
                UILabel label = key.GetComponent<UILabel>();
                if (label != null)
                {
                    flist.Add(label.fontSize);
                }
                else
                {
                    flist.Add(defaultFontSize);
                }
            }
            else
            {
                TextMesh textmesh = key.GetComponent<TextMesh>();
                if (textmesh != null)
                {
                    // Set divides this by 10, so the size is kept in tenths and truncated: a
                    // characterSize of 0.25 is stored as 2 and comes back as 0.2.
                    flist.Add((int)(textmesh.characterSize * 10));
                }
                else
                {
                    flist.Add(defaultFontSize);
                }
            }

            key.fontSize = flist.ToArray();



            // Only the font array that matches isNGUI is extended; the other array stays shorter,
            // which Set tolerates because it reads only the matching one.
            if (key.isNGUI)
            {
                List<UIFont> slist = new List<UIFont>();

                bool isPXL = false;
                UIFont pxl = null;

                // While copying, any font named "pxl" is remembered; if several match, the last
                // one wins.
                for (int j = 0; j < key.NGUIFont.Length; j++)
                {
                    slist.Add(key.NGUIFont[j]);
                    if (key.NGUIFont[j].name == "pxl")
                    {
                        isPXL = true;
                        pxl = key.NGUIFont[j];
                    }
                }

                // Keys that already use the "pxl" font keep it for the new language instead of
                // taking this.NGUIFont.
                if (isPXL)
                {
                    slist.Add(pxl);
                }
                else
                {
                    slist.Add(this.NGUIFont);
                }
                key.NGUIFont = slist.ToArray();
            }
            else
            {
                List<Font> stlist = new List<Font>();
                for (int j = 0; j < key.TTFont.Length; j++)
                {
                    stlist.Add(key.TTFont[j]);
                }
                stlist.Add(this.TTFont);
                key.TTFont = stlist.ToArray();
            }
        }
    }

    /// <summary>
    /// The same as AddType, except that NGUI sizes are raised by 4 and this.NGUIFont is always
    /// appended, with no "pxl" check.
    /// </summary>
    [ContextMenu("Add Type 2")]
    public void AddTypeTwo()
    {
        if (keyList == null || keyList.Count == 0)
        {
            return;
        }

        foreach (LocalizationKey key in keyList)
        {
            List<LanguageCode> llist = new List<LanguageCode>();
            for (int j = 0; j < key.language.Length; j++)
            {
                llist.Add(key.language[j]);
            }
            llist.Add(this.lang);
            key.language = llist.ToArray();


            List<int> flist = new List<int>();
            for (int j = 0; j < key.fontSize.Length; j++)
            {
                flist.Add(key.fontSize[j]);
            }

            if (key.isNGUI)
            {
                UILabel label = key.GetComponent<UILabel>();
                if (label != null)
                {
                    // A label at size 20 gets 24 stored for the new language.
                    flist.Add(label.fontSize + 4);
                }
                else
                {
                    flist.Add(defaultFontSize);
                }
            }
            else
            {
                TextMesh textmesh = key.GetComponent<TextMesh>();
                if (textmesh != null)
                {
                    flist.Add((int)(textmesh.characterSize * 10));
                }
                else
                {
                    flist.Add(defaultFontSize);
                }
            }
            key.fontSize = flist.ToArray();

            if (key.isNGUI)
            {
                List<UIFont> slist = new List<UIFont>();
                for (int j = 0; j < key.NGUIFont.Length; j++)
                {
                    slist.Add(key.NGUIFont[j]);
                }
                slist.Add(this.NGUIFont);

                key.NGUIFont = slist.ToArray();
            }
            else
            {
                List<Font> stlist = new List<Font>();
                for (int j = 0; j < key.TTFont.Length; j++)
                {
                    stlist.Add(key.TTFont[j]);
                }
                stlist.Add(this.TTFont);
                key.TTFont = stlist.ToArray();
            }
        }
    }
}
