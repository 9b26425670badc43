/*
 * Serializable wrapper holding an array of records derived from Data.
 */
using System;

[Serializable]
public class DataArray<T> where T : Data
{
    public T[] dataArray;
}
