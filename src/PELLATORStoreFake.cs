/*
 * Stands in for a real store: gives every item placeholder text and price, reports initialization
 * at once, and completes each purchase immediately.
 */
using UnityEngine;
using System;

//this is  for the editor testing 

public class PELLATORStoreFake : PELLATORStoreBase
{
    public PELLATORStoreFake()
    {

    }
    public override void Init(DDDItemBase[] items)
    {
        //get information about the items
        foreach (DDDItemBase i in items)
        {

            i.Title = "test title";
            i.description = "test description";
            i.price = "$999.99";
        }
        Initialized();
    }
    public override void Buy(DDDItemBase i, Action<DDDItemBase> c, Action<DDDItemBase> f)
    {
        base.Buy(i, c, f);
        Debug.Log("[DDDSTORE]: fake buying " + i.id);
        // There is no payment step; after base.Buy, the purchase goes straight to Purchase.
        Purchase(i);

    }
}
