using UnityEngine.Purchasing;

/// <summary>
/// An item bought once (no ads, unlimited energy, the full offer); ownership is kept in prefs
/// under its id, so it holds across runs and is false until bought or restored.
/// </summary>
[System.Serializable]
public class DDDItemNonconsumable : DDDItemBase
{
    public override ProductType type { get { return ProductType.NonConsumable; } }

    public override bool bought
    {
        get { return PlayerPrefsHelper.GetBool("DDDStore.bought." + id); }
        set { PlayerPrefsHelper.SetBool("DDDStore.bought." + id, value); }
    }
}
