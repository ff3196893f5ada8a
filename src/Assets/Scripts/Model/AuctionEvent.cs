/*
 * Serializable pair of an item count and an auction type, exposed through plain properties and
 * printed by ToString for logging.
 */
using System;
using UnityEngine;

[Serializable]
public class AuctionEvent
{

    [SerializeField] int itemsNumber;
    [SerializeField] AuctionType auctionType;

    /**
    * Metodi get/set
    */
    public int ItemsNumber { get => itemsNumber; set => itemsNumber = value; }
    public AuctionType AuctionType { get => auctionType; set => auctionType = value; }

    public override string ToString()
    {
        return string.Format("[AuctionEvent: ItemsNumber={0}, AuctionType={1}]", itemsNumber, auctionType);
    }

}
