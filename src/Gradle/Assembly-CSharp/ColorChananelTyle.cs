/*
 * Two channel enums, where ColorValues adds Hue, Saturation and Value after R, G, B, A.
 */
using UnityEngine;

public enum  ColorChananelTyle
{
    SINGLE,
    R,
    G,
    B,
    A
}

public enum ColorValues
{
	R, G, B, A, Hue, Saturation, Value
}
