/*
 * An asset holding an ordered sprite array that the eye, mouth and message components index by
 * enum value.
 */
using UnityEngine;

[CreateAssetMenu]
public class SpriteTableData : ScriptableObject
{
    [SerializeField]
    private Sprite[] _sprites;

    public Sprite[] Sprites
    {
        get { return _sprites; }
    }
}
