using UnityEngine.Purchasing;

/// <summary>
/// A coin pack: each purchase credits value coins and it is never owned, so it stays on sale.
/// </summary>
[System.Serializable]
public class DDDItemConsumable : DDDItemBase
{
    public int value;

    public override ProductType type { get { return ProductType.Consumable; } }
}
