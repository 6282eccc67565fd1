/*
 * One weighted entry in a PopItem spawn table.
 */
using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
public class ItemProba
{
    public ItemEngineer ItemGameObject;
    public float SpawnProba;
    public int Quantity;
}
