public class Singleton<T> where T : Singleton<T>, new() {
    private static T _instance;

    public static T I
    {
        get
        {
            if (_instance == null)
            {
                // Created lazily on first access.
                _instance = new T();
            }

            return _instance;
        }
    }
}
