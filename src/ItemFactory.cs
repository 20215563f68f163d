/*
 * Instantiates the item prefab and registers it with ItemManager. Item.OnDestroy removes it again.
 */
using UnityEngine;

public class ItemFactory : SingletonMonoBehaviour<ItemFactory> {
    [SerializeField]
    private Item _itemPrefab;
    
    public Item Create(Vector3 position, Quaternion rotation)
    {        
        var instance = Instantiate(_itemPrefab, position, rotation);
        ItemManager.I.Register(instance);
        return instance;
    }
}
