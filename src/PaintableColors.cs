/*
 * Four paint colors as enum values: Red, Yellow, Blue and Green.
 */
using UnityEngine;

public enum PaintableColors
{
    Red,
    Yellow,
    Blue,
    Green,
}
