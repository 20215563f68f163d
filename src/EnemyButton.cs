/*
 * Spawns a Cerulean creature at the button and launches it upward at 50, with a random sideways
 * speed between -10 and 10.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EnemyButton : MonoBehaviour, IPointerDownHandler {
    public void OnPointerDown(PointerEventData eventData)
    {
        var instance = CharacterFactory.I.Create(CharacterType.Cerulean, this.transform.position, Quaternion.identity);
        instance.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-10f, 10f), 50f);
    }
}
