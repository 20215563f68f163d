[System.Serializable]
public class SaveData
{
    public int _eatCounter;
    /// <summary>
    /// Per-type counts; six slots, so type values must stay below six.
    /// </summary>
    public int[] _createCounters = new int[6];
    public int[] _releaseCounters = new int[6];
}
