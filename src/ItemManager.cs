/*
 * Lists live items in registration order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ItemManager : SingletonMonoBehaviour<ItemManager> {
    private List<Item> _itemList = new List<Item>();

    public void Register(Item item)
    {
        _itemList.Add(item);
    }

    public void Unregister(Item item)
    {
        _itemList.Remove(item);
    }

    public bool HasItem()
    {
        return _itemList.Any();
    }

    /// <summary>
    /// Returns the earliest registered item. An empty list makes the indexer throw, so check
    /// HasItem first.
    /// </summary>
    public Item Get()
    {
        return _itemList[0];
    }
}
