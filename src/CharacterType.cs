/*
 * Kinds of character. Max comes after the real kinds and equals their count, 6.
 */
using UnityEngine;

public enum CharacterType
{
    Serval,
    Kaban,
    Arai,
    Fennec,
    Boss,
    Cerulean,
    
    Max,
}
