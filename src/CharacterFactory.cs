/*
 * Instantiates the prefab set for a CharacterType and registers the new creature with
 * CharacterManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterFactory : MonoBehaviour
{
    private static CharacterFactory instance;
    
    public static CharacterFactory I
    {
        // Searches the scene on every access. If none is found, it adds a factory to a new
        // GameObject, which starts with an empty prefab list.
        get {
            instance = FindObjectOfType<CharacterFactory>();
            if (instance == null)
            {
                instance = new GameObject("CharacterFactory").AddComponent<CharacterFactory>();
            }
            return instance;
        }
    }

    [Serializable]
    public struct CharacterInfo
    {
        public CharacterType type;
        public Character prefab;
    }
    
    [SerializeField]
    private List<CharacterInfo> characterInfoList = new List<CharacterInfo>();

    /// <summary>
    /// The first matching entry wins. Null is returned when no entry has the type.
    /// </summary>
    public Character Create(CharacterType type, Vector3 position, Quaternion rotation)
    {
        foreach (var characterInfo in characterInfoList)
        {
            if (characterInfo.type == type)
            {
                var character = Instantiate(characterInfo.prefab, position, rotation);
                CharacterManager.I.Register(character);
                return character;
            }
        }
        return null;
    }
}
