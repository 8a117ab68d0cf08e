/*
 * Wraps the Language lookup. Get blanks a text that carries the "#!#" undefined marker, or else
 * unescapes newlines and HTML entities and strips "#value". When arguments are given, it hands
 * them on for plural-style segments and string.Format. SwitchLanguage records the new language,
 * switches Language and notifies the single subscriber.
 */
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
			// "&amp;" is replaced last, so "&amp;lt;" ends up as the literal "&lt;" rather than
			// "<".
			localResult = localResult.Replace("\\n", "\n");
			localResult = localResult.Replace("#value", string.Empty);
			localResult = localResult.Replace("&#39;", "'");
			localResult = localResult.Replace("&apos;", "'");
			localResult = localResult.Replace("&quot;", "\"");
			localResult = localResult.Replace("&gt;", ">");
			localResult = localResult.Replace("&lt;", "<");
			localResult = localResult.Replace("&amp;", "&");
		}

        
        // Arguments are strings because the segment handling below parses the ones it references
        // as int.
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
    /// <summary>
    /// Read from Language once at type initialization; afterwards only SwitchLanguage updates it.
    /// </summary>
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
        // Text marks optional segments as "{N}...|*text*|", where N is one digit. Each loop pass
        // takes the last "*|", finds the nearest "{" before it and parses param[N] as an int.
        // Example: "{0} apple|*s*|" with "3" keeps the text and drops both markers, giving "3
        // apples". With "1", it removes everything from "|*" up to the "*|", giving "1 apple".
        string contentString = text;
        while(contentString.Contains("*|"))
        {
            int multiLastIndex = contentString.LastIndexOf("*|") + "*|".Length;
            int paramIndexDigit = contentString.LastIndexOf("{", multiLastIndex);
            int paramIndex = int.Parse(contentString[paramIndexDigit+1].ToString());
            if(int.Parse(param[paramIndex]) > 1)
            {
                contentString = contentString.Remove(multiLastIndex-2,2);
                multiLastIndex-=2;
                contentString = contentString.Remove(contentString.LastIndexOf("|*"),2);
                multiLastIndex-=2;
            }
            //status <= 1
            else
            {
                contentString = contentString.Remove(contentString.LastIndexOf("|*"), multiLastIndex - contentString.LastIndexOf("|*"));
                multiLastIndex = multiLastIndex - multiLastIndex - contentString.LastIndexOf("|*");
            }

        }

		// Any remaining {N} placeholders are filled from the same arguments.
		return string.Format(contentString,param);
    }
    
    public static void SwitchLanguage(LanguageCode lang)
    {
		// Set before the switch and callback, so the subscriber reads the new language.
		GarnoviaLocalization.CurrentLanguage = lang;
        Language.SwitchLanguage(lang);

        if (SwitchLanguageCallback != null)
        {
            SwitchLanguageCallback();
        }
    }
    #endregion
}
