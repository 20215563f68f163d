/*
 * Tracks live creatures in a list together with per-type counts, fed by CharacterFactory and
 * Character.OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterManager : SingletonMonoBehaviour<CharacterManager> {
    /// <summary>
    /// Live counts per creature type, one slot for each type below Max.
    /// </summary>
    private int[] _hasCharacters = new int[(int) CharacterType.Max];
    private List<Character> _characterList = new List<Character>();

    public void Register(Character c)
    {
        _characterList.Add(c);
        _hasCharacters[(int) c.Status.type]++;
    }

    /// <summary>
    /// The count drops even if the creature was not listed, so each Register needs exactly one
    /// Unregister.
    /// </summary>
    public void Unregister(Character c)
    {
        _characterList.Remove(c);
        _hasCharacters[(int) c.Status.type]--;
    }

    public bool HasCharacter(CharacterType type)
    {
        return _hasCharacters[(int) type] > 0;
    }

    /// <summary>
    /// Returns the first registered creature of that type, or null.
    /// </summary>
    public Character Find(CharacterType type)
    {
        return _characterList.Find(c => { return (c.Status.type == type); });
    }
}
