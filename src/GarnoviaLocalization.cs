using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Garnovia localization.
/// Handle string localization and switch language
/// </summary>
public static class GarnoviaLocalization
{
    #region Public Methods
    /// <summary>
    /// A string containing the marker "#!#" counts as undefined and yields an empty string.
    /// Entities are decoded with "&amp;amp;" last, so "&amp;amp;lt;" becomes "&amp;lt;" and not
    /// "&lt;".
    /// </summary>
    public static string Get(string stringKey, params string[] param)
    {
        string localResult = Language.Get(stringKey);

        //Undefined Localization
        if(localResult.Contains("#!#"))
        {
			localResult = string.Empty;
        }
		else
		{
			localResult = localResult.Replace("\\n", "\n");
			localResult = localResult.Replace("#value", string.Empty);
			localResult = localResult.Replace("&#39;", "'");
			localResult = localResult.Replace("&apos;", "'");
			localResult = localResult.Replace("&quot;", "\"");
			localResult = localResult.Replace("&gt;", ">");
			localResult = localResult.Replace("&lt;", "<");
			localResult = localResult.Replace("&amp;", "&");
		}

        
        // Placeholders are only processed when at least one parameter is given.
        if (param.Length > 0)
        {
            return ProccessLocalizedString(localResult,param);
        }
        else
        {
            return localResult;
        }
    }
    #endregion

    #region Public Fields
    public static LanguageCode CurrentLanguage = Language.CurrentLanguage();
    public static Action SwitchLanguageCallback = null;
    #endregion

    #region Control Methods
    /// <summary>
    /// Proccesses the localized string.
    /// Handle {*|...|*} tagged part of string to active when during setting param exceed 1
    /// </summary>
    /// <param name="text"></param>
    /// <param name="param"></param>
    /// <returns></returns>
    private static string ProccessLocalizedString(string text, params string[] param)
    {
        string s2 = text;
        while(s2.Contains("*|"))
        {
            int i1 = s2.LastIndexOf("*|") + "*|".Length;
            int i2 = s2.LastIndexOf("{", i1);
            int seq = int.Parse(s2[i2+1].ToString());
            if(int.Parse(param[seq]) > 1)
            {
                s2 = s2.Remove(i1-2,2);
                i1-=2;
                s2 = s2.Remove(s2.LastIndexOf("|*"),2);
                i1-=2;
            }
            //status <= 1
            else
            {
                s2 = s2.Remove(s2.LastIndexOf("|*"), i1 - s2.LastIndexOf("|*"));
                i1 = i1 - i1 - s2.LastIndexOf("|*");
            }

        }

		// After the tags are resolved, the remaining {n} slots are filled by string.Format.
		return string.Format(s2,param);
    }
    
    /// <summary>
    /// The cached language is set before the switch so the callback reads the new value.
    /// </summary>
    public static void SwitchLanguage(LanguageCode lang)
    {
		GarnoviaLocalization.CurrentLanguage = lang;
        Language.SwitchLanguage(lang);

        if (SwitchLanguageCallback != null)
        {
            SwitchLanguageCallback();
        }
    }
    #endregion
}
