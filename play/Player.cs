// Plays the game from text commands, as fingers, tilt, time and pauses on the engine stand-in,
// and prints what the screen shows. Positions are screen pixels, (0, 0) at the bottom left.
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Player
{
    public const string Commands = "tap X Y, down X Y, move X Y, up, tilt X Y, wait SECONDS, pause";

    private readonly TextWriter _output;
    private string _buttons;

    public Player(TextWriter output)
    {
        _output = output;
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Title");
        Show();
    }

    public void Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        var numbers = new List<float>();
        foreach (var word in words.Skip(1))
        {
            // One word that is not a number drops them all, so the command matches no case and
            // gets the usage line.
            if (!float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float number))
            {
                numbers = null;
                break;
            }
            numbers.Add(number);
        }
        // Commands without exactly two numbers get zero here, and no case that reads it matches
        // them.
        var at = numbers?.Count == 2 ? new Vector2(numbers[0], numbers[1]) : Vector2.zero;
        switch ((words[0], numbers?.Count))
        {
            // The press and the release go into separate frames, so the game sees the finger down
            // for one frame.
            case ("tap", 2):
                Input.FingerDown(at);
                Engine.Frame();
                Input.FingersUp();
                Engine.Frame();
                break;
            case ("down", 2):
                Input.FingerDown(at);
                Engine.Frame();
                break;
            case ("move", 2):
                Input.FingerMove(at);
                Engine.Frame();
                break;
            case ("up", 0):
                Input.FingersUp();
                Engine.Frame();
                break;
            case ("tilt", 2):
                Input.gyro.gravity = at;
                Engine.Frame();
                break;
            case ("wait", 1):
                // Math.Round rounds half to even, so a wait of half a frame runs none and one and
                // a half frames run two.
                for (int frame = 0; frame < Math.Round(numbers[0] / Engine.FrameSeconds); frame++)
                {
                    Engine.Frame();
                }
                break;
            case ("pause", 0):
                // Pauses and resumes with no frame between them.
                Engine.Pause(true);
                Engine.Pause(false);
                break;
            default:
                // Returns before Show, so a bad line prints only this message.
                _output.WriteLine($"can't read \"{line}\"; the commands are {Commands}");
                return;
        }
        Show();
    }

    private void Show()
    {
        var camera = Camera.main;
        var buttons = string.Join(", ", Object.FindObjectsOfType<MonoBehaviour>()
            .Where(b => b is Button || b is CharacterButton || b is EnemyButton || b is ItemButton)
            .Select(b => $"{b.name} at {OnScreen(camera, b.transform)}"));
        // The buttons are printed only when their names or positions change; everything below is
        // printed every time.
        if (buttons != _buttons)
        {
            _buttons = buttons;
            _output.WriteLine($"buttons: {buttons}");
        }
        _output.WriteLine($"-- {Time.time:0.00} s");
        foreach (var character in Object.FindObjectsOfType<Character>())
        {
            var state = character.StateContext?.CurrentState?.GetType().Name.Replace("CharacterState", "") ?? "-";
            // A negative x scale mirrors the sprite so that it faces right.
            var facing = character.transform.localScale.x < 0f ? "right" : "left";
            var line = $"{character.Status.type} level {character.Status.level} hp {character.Status.hp:0.#} {state} at {OnScreen(camera, character.transform)} facing {facing} turned {Mathf.DeltaAngle(0f, character.transform.rotation.eulerAngles.z):0}°";
            var message = (Message)Scenes.Field(character, "_message").GetValue(character);
            if (message.gameObject.activeSelf)
            {
                line += $" bubble {message.GetComponent<SpriteRenderer>().sprite.name}";
            }
            var color = character.GetComponent<SpriteRenderer>().color;
            // Plain white, or any colour with full green and blue, prints no tint.
            if (color.g < 1f || color.b < 1f)
            {
                line += $" tint {color}";
            }
            _output.WriteLine(line);
        }
        foreach (var item in Object.FindObjectsOfType<Item>())
        {
            _output.WriteLine($"item at {OnScreen(camera, item.transform)} sprite {item.GetComponent<SpriteRenderer>().sprite?.name}");
        }
        _output.WriteLine($"smokes {Object.FindObjectsOfType<Smoke>().Length}");
    }

    private static string OnScreen(Camera camera, Transform transform)
    {
        // Rounded to whole pixels, with y counted up from the bottom of the screen.
        var position = camera.WorldToScreenPoint(transform.position);
        return $"({position.x:0}, {position.y:0})";
    }
}
