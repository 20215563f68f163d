/*
 * Spawns an item at the button and tosses it upward at 10, with a random sideways speed between
 * -10 and 10.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ItemButton : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        var instance = ItemFactory.I.Create(this.transform.position, Quaternion.identity);
        instance.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-10f, 10f), 10f);
    }
}
