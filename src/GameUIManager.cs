/*
 * Counts nested animation starts and stops; IsAnimating is true whenever the count is nonzero,
 * including when it goes negative.
 */
using UnityEngine;

public static class GameUIManager
{
    static int _uianim = 0;
    public static void StartAnimate() { _uianim++; }
    public static void StopAnimate() { _uianim--; }
    public static bool IsAnimating { get { return _uianim > 0 || _uianim < 0; } }
}
