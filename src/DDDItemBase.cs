using UnityEngine.Purchasing;

/// <summary>
/// One store product as set on DDDStoreManager in the scene: its id (and its ids on Amazon and
/// Google Play), the title, description and price the store reports, and whether it is owned.
/// </summary>
[System.Serializable]
public abstract class DDDItemBase
{
    public string id = string.Empty;
    public string idAmazon = string.Empty;
    public string idGooglePlay = string.Empty;
    public string Title = string.Empty;
    public string description = string.Empty;
    public string price = string.Empty;

    public abstract ProductType type { get; }

    /// <summary>
    /// Set only by the store: a successful purchase or a restore the store reports.
    /// </summary>
    public virtual bool bought { get; set; }
}
