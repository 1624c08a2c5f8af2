/*
 * Keeps a list of buyable items that subclasses fill through init, and reports purchase and
 * consumption results through delegate fields. The default buy and consume succeed at once and
 * invoke their callback with true; filteredItems picks items whose ID matches any filter.
 */
using System.Collections.Generic;
using System;

[Serializable]
public abstract class ShopWrapper
{
    public delegate void CancelHandler();

    public delegate void BuyHandler(string id, bool success);

    public delegate void ConsumeHandler(string id, bool success);

    protected List<IBuyable> items = new List<IBuyable>();
    abstract public void init();

    public List<IBuyable> Items
    {
        get { return items; }
    }

    public virtual void buyItem(string itemId)
    {
        // With no subscriber assigned, the call does nothing.
        if (OnBuyEvent != null)
            OnBuyEvent(itemId, true);
    }

    public virtual void consumeItem(string itemId)
    {
        if (OnConsumeEvent != null)
            OnConsumeEvent(itemId, true);
    }

    public CancelHandler OnCancelEvent;
    public BuyHandler OnBuyEvent;
    public ConsumeHandler OnConsumeEvent;

    public List<IBuyable> filteredItems(string[] filters)
    {
        List<IBuyable> itemsFiltered = new List<IBuyable>();

        foreach(IBuyable item in Items)
        {     
            foreach(string s in filters)
            {
                if(item.getID() == s)
                {
					itemsFiltered.Add(item);
					// Stopping at the first match adds each item at most once, even when filters
					// repeat an ID; the result keeps the order of Items, not of filters.
					break;
                }
            }
        }
        return itemsFiltered;
    }
}
