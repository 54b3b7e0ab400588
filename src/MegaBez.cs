/*
 * Serializable key data for Bezier curves, with a float and a Vector3 variant. Each holds a value,
 * in and out tangents and coefficient fields, and neither has any logic.
 */
using System;
using UnityEngine;

[Serializable]
public class MegaBezFloatKey
{
    public float val;
    public float intan;
    public float outtan;
    public float intanx;
    public float outtanx;
    public float coef0;
    public float coef1;
    public float coef2;
    public float coef3;
}

[Serializable]
public class MegaBezVector3Key
{
    public Vector3 val;
    public Vector3 intan;
    public Vector3 outtan;
    public Vector3 coef1;
    public Vector3 coef2;
    public Vector3 coef3;
}
