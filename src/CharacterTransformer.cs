/*
 * Holds the creatures currently grabbed by a touch, grouped by type. Character registers itself on
 * pointer down and removes itself on release, death or destruction. Every physics step snaps each
 * held creature to the touch's world position with zero velocity. When two or more of one type are
 * held, they are merged into the first registered one.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterTransformer : MonoBehaviour
{
    private static CharacterTransformer instance;
    
    public static CharacterTransformer I
    {
        get {
            // The scene is searched on every access. If nothing is found, a new host object is
            // created.
            instance = FindObjectOfType<CharacterTransformer>();
            if (instance == null)
            {
                instance = new GameObject("CharacterTransformer").AddComponent<CharacterTransformer>();
            }
            return instance;
        }
    }

    private Dictionary<CharacterType, List<Character>> characterList = new Dictionary<CharacterType, List<Character>>();

    public void Register(Character c)
    {
        if (!characterList.ContainsKey(c.Status.type))
        {
            characterList[c.Status.type] = new List<Character>();
        }
        characterList[c.Status.type].Add(c);
    }

    public void Unregister(Character c)
    {
        if (!characterList.ContainsKey(c.Status.type))
        {
            return;    
        }

        // Find returns the creature or null, and Unity's bool conversion turns that into a
        // presence test. A creature that is not listed is ignored.
        if (characterList[c.Status.type].Find(character => character.GetInstanceID() == c.GetInstanceID()))
        {
            characterList[c.Status.type].Remove(c);
        }
    }

    void FixedUpdate()
    {
        var status = TouchManager.GetStatus();

        foreach (var type in characterList.Keys)
        {
            foreach (var c in characterList[type])
            {
                c.transform.position = status.worldPosition;
                c.Rigidbody.velocity = Vector2.zero;
            }

            if (characterList[type].Count < 2)
            {
                continue;
            }

            {
                // The earliest registered creature survives. For example, with three level-2
                // creatures held, the first merge gives 3 and the second gives max(3, 2) + 1 = 4.
                var combineTarget = characterList[type][0];
                for (int i = 1; i < characterList[type].Count; i++)
                {
                    var stockCombineTarget = characterList[type][i];
                    combineTarget.Combine(stockCombineTarget.gameObject);
                    // Destroy takes effect after the current step, so the list does not change
                    // during this loop. Each entry is removed later through Character.OnDestroy.
                    Destroy(stockCombineTarget.gameObject);
                }
            }
        }
    }
}
