using UnityEngine;
using System;

//this is  for the editor testing 

public class PELLATORStoreFake : PELLATORStoreBase
{
    public PELLATORStoreFake()
    {

    }
    public override void Init(PELLATORItemBase[] items)
    {
        //get information about the items
        foreach (PELLATORItemBase i in items)
        {

            i.Title = "test title";
            i.description = "test description";
            i.price = "$999.99";
        }
        Initialized();
    }
    public override void Buy(PELLATORItemBase i, Action<PELLATORItemBase> c, Action<PELLATORItemBase> f)
    {
        base.Buy(i, c, f);
        Debug.Log("[DDDSTORE]: fake buying " + i.id);
        Purchase(i);

    }
}
