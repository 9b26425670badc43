/*
 * Holds one reward row with a single award number.
 */
using UnityEngine;

[System.Serializable]
public class RewardData : Data
{
    public int award;
}
