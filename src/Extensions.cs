/*
 * Small shared helpers: extension methods on Unity vectors, a palette of named colors, an in-place
 * move for lists and integer formatting with thousand separators.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using System.Globalization;

public static class VectorHelp
{
    public static Vector2 NoY(this Vector2 vec) => new Vector2(vec.x, 0);
    public static Vector2 NoX(this Vector2 vec) => new Vector2(0, vec.y);
    public static Vector3 NoY(this Vector3 vec) => new Vector3(vec.x, 0, vec.z);
    public static Vector3 NoX(this Vector3 vec) => new Vector3(0, vec.y, vec.z);
    public static Vector3 NoZ(this Vector3 vec) => new Vector3(vec.x, vec.y, 0);
    public static Vector2 ToVector2(this Vector3 vec) => new Vector2(vec.x, vec.y);

    /// <summary>
    /// Uses the 2D rotation matrix, so positive degrees turn counterclockwise; for example, (1, 0)
    /// rotated by 90 gives about (0, 1).
    /// </summary>
    public static Vector2 Rotate(this Vector2 v, float degrees)
    {
        float rads = degrees * Mathf.Deg2Rad;

        var sinR = Mathf.Sin(rads);
        var cosR = Mathf.Cos(rads);

        var x = v.x;
        var y = v.y;

        return new Vector2(cosR * x - sinR * y, sinR * x + cosR * y);
    }

    public static Vector3 ToVector3(this Vector2 vec) => new Vector3(vec.x, vec.y, 0);
}

static class Colors
{
    public static readonly string[] s_Colors = { "Blue", "Green", "Orange", "Pink", "Purple", "Yellow" };
    /// <summary>
    /// Holds 6, the length of s_Colors.
    /// </summary>
    public static readonly int s_ColorQty = 6;


    /// <summary>
    /// Channels are given from 0 to 255 and divided by 255 for Unity's 0 to 1 range; alpha defaults
    /// to fully opaque.
    /// </summary>
    static public Color FromRGB(int r, int g, int b, int a = 255) => new Color(r / 255f, g / 255f, b / 255f, a / 255f);

    static public Color CommonGreen = FromRGB(109, 199, 255);
    static public Color RareBlue = FromRGB(50, 180, 255);
    static public Color EpicMagenta = FromRGB(216, 98, 255);
    static public Color RedGreen = FromRGB(115, 230, 58);
    static public Color RedRed = FromRGB(255, 19, 73);
    static public Color RedBlue = FromRGB(39, 201, 255);
    static public Color RedGrey = FromRGB(141, 141, 141);
    static public Color RedWeapon = FromRGB(248, 0, 41);
    static public Color PurpleStrategy = FromRGB(145, 10, 209);
    
}

public static class ListExtensions
{
    /// <summary>
    /// Moves one element and shifts the elements between the two indices by one place; equal or
    /// out-of-range indices leave the list untouched. Example: [A, B, C, D] with Move(0, 2) becomes
    /// [B, C, A, D].
    /// </summary>
    public static void Move<T>(this List<T> list, int oldIndex, int newIndex)
    {
        if (oldIndex == newIndex)
            return;

        if (0 > oldIndex || oldIndex >= list.Count)
            return;

        if (0 > newIndex || newIndex >= list.Count)
            return;

        var i = 0;
        T tmp = list[oldIndex];

        if (oldIndex < newIndex)
        {
            for (i = oldIndex; i < newIndex; i++)
                list[i] = list[i + 1];
        }
        else
        {
            for (i = oldIndex; i > newIndex; i--)
                list[i] = list[i - 1];
        }

        list[newIndex] = tmp;
    }
}


public static class StringHelp
{
    private static NumberFormatInfo nfiSpace = new NumberFormatInfo() { NumberGroupSeparator = " ", NumberDecimalDigits = 0 };
    private static NumberFormatInfo nfiDots = new NumberFormatInfo() { NumberGroupSeparator = ".", NumberDecimalDigits = 0 };

    /// <summary>
    /// The n format with zero decimals groups digits by three with the given separator, so 1234567
    /// gives 1 234 567 here and 1.234.567 below.
    /// </summary>
    public static string ToThousandWithSpace(this int chain) => chain.ToString("n", nfiSpace);
    public static string ToThousandWithDots(this int chain) => chain.ToString("n", nfiDots);
}
