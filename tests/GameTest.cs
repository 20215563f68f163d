using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;

// Static singletons outlive a test, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as play/ does, in a data folder of its own, past the title, with the
/// device upright and frames running as fast as they can.</summary>
public abstract class GameTest
{
    protected readonly string DataFolder = Directory.CreateTempSubdirectory().FullName;
    protected readonly Player Player;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataFolder);
        Input.gyro.gravity = new Vector3(0f, -1f, 0f);
        Player = new Player(TextWriter.Null);
        Do("tap 270 336");
        Application.targetFrameRate = 0;
        // A release throws with the last drag, which the touch manager keeps from an earlier test.
        Do("down 270 336");
        Do("move 270 336");
        Do("up");
    }

    protected SaveData Save
    {
        get { return SaveManager.I.Data; }
    }

    protected void Do(string command)
    {
        Player.Command(command);
    }

    /// <summary>Where the object is on the screen, as play/ takes it.</summary>
    protected static string At(Component component)
    {
        var position = Camera.main.WorldToScreenPoint(component.transform.position);
        return string.Create(CultureInfo.InvariantCulture, $"{position.x} {position.y}");
    }

    /// <summary>A creature made by the factory where the game makes them, started.</summary>
    protected static Character Make(CharacterType type, float x, float y = -9.5f)
    {
        var character = CharacterFactory.I.Create(type, new Vector3(x, y, 0f), Quaternion.identity);
        Engine.Frame();
        return character;
    }

    protected static T[] All<T>() where T : Object
    {
        return Object.FindObjectsOfType<T>();
    }

    protected static string Mood(Character character)
    {
        return character.StateContext.CurrentState.GetType().Name;
    }
}
