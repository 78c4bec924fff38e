/*
 * Groups five float timings; Serializable lets Unity store them as fields.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TimeSpanClass
{
    public float TS_FishMove;
    public float TS_ThrowEgg;
    public float TS_MagicEggMove;
    public float TS_FishRotate;
    public float TS_NestToFish;
}
