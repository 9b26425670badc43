/*
 * Holds one item table row: a type, a resource number and a remark, with no parsing.
 */
using UnityEngine;

[System.Serializable]
public class ItemData : Data
{
    public int type;

    public int resource;
    public string remark = string.Empty;
}
