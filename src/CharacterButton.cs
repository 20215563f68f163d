/*
 * Spawns a creature of a random type at the button and launches it upward at 50, with a random
 * sideways speed between -10 and 10.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CharacterButton : MonoBehaviour, IPointerDownHandler {
    public void OnPointerDown(PointerEventData eventData)
    {
        // The integer overload excludes the upper bound, so indexes 0 to 4 map to the first five
        // CharacterType values.
        var i = Random.Range(0, 5);
        
        CharacterType type = (CharacterType) i;
        
        var instance = CharacterFactory.I.Create(type, this.transform.position, Quaternion.identity);
        instance.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-10f, 10f), 50f);
    }
}
