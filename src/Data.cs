/*
 * Serializable base record holding an integer id and a name defaulting to empty.
 */
using System;
using UnityEngine;

[Serializable]
public class Data
{
    public int id;
    public string name = string.Empty;
}
