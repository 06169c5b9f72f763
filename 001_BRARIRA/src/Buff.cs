/*
 * Serializable stat entry pairing one of four stat kinds with two float amounts set in the
 * inspector.
 */
using System;
using UnityEngine;
//=============================


[Serializable]
public class Buff
{
    public Type type;
    public float numBase;
    public float numAddWithLevel;

    public enum Type
    {
        MaxHp,
        Attack,
        Critical,
        Defense
    }
}
