/*
 * Pairs a LanguageCode with the font, size and spacing a label uses in that language. The NGUI
 * variant has an integer size and two-axis spacing, while the TextMesh variant has a float size
 * and a single line spacing.
 */
using UnityEngine;

/// <summary>
/// Localization attribute specific for UILabel which is NGUI label
/// </summary>
[System.Serializable]
public struct LocalizationAttributeNGUI
{
	public LanguageCode lang;
	public int size;
	public UIFont fontNGUI;
	public Vector2 spacing;
}

/// <summary>
/// Localization attribute specific for TextMesh which is Unity label.
/// </summary>
[System.Serializable]
public struct LocalizationAttributeTextMesh
{
	public LanguageCode lang;
	public float size;
	public Font fontTTF;
	public float lineSpacing;
}
