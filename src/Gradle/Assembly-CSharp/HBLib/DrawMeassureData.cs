/*
 * Serializable struct that pairs a ceiling GameObject with its length and width floats.
 */
using System;


[System.Serializable]
public struct SecondaryCeil
{
    public UnityEngine.GameObject CeilingObj;
    public float CeilLength;
    public float CeilWidth;
}
