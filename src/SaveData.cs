[System.Serializable]
public class SaveData
{
    public int _eatCounter;
    /// <summary>
    /// Per-type counts, one slot for each type below Max.
    /// </summary>
    public int[] _createCounters = new int[(int) CharacterType.Max];
    public int[] _releaseCounters = new int[(int) CharacterType.Max];
}
