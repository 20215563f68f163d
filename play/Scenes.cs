// What Unity's Title and Main scenes and the game's prefabs hold, built in code from the game's own
// classes; the sprites are blank placeholders named after what they show.
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each builder runs when SceneManager loads its scene, so Register must come before the first
/// LoadScene.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        SceneManager.AddScene("Title", BuildTitle);
        SceneManager.AddScene("Main", BuildMain);
    }

    private static void BuildTitle()
    {
        AddCamera();
        var title = Add<Title>("Title");
        var startButton = Add<Button>("StartButton");
        startButton.onClick.AddListener(title.OnStart);
        // At 48 pixels per unit, the button's centre is at screen (270, 336) and its area covers
        // 288 x 96 pixels.
        AddArea(startButton, new Vector2(0f, -3f), new Vector2(6f, 2f));
    }

    private static void BuildMain()
    {
        var camera = AddCamera();
        // One wall for each Frame.Direction, named after it and listed in the order of the enum's
        // values.
        var walls = Enum.GetNames(typeof(Frame.Direction)).Select(direction => Add<BoxCollider2D>(direction + "Wall")).ToArray();
        var frame = Add<Frame>("Frame");
        // Private serialized fields are set by reflection, as a loaded scene would fill them.
        Field(frame, "_mainCamera").SetValue(frame, camera);
        Field(frame, "_frameColliders").SetValue(frame, walls);
        Add<SystemManager>("SystemManager");
        Add<TouchManager>("TouchManager");
        Add<CharacterManager>("CharacterManager");
        Add<ItemManager>("ItemManager");

        var smoke = Engine.Prefab("Smoke").AddComponent<Smoke>();
        Field(smoke, "_autoDestroySec").SetValue(smoke, 0.5f);
        var effectManager = Add<EffectManager>("EffectManager");
        Field(effectManager, "_smoke").SetValue(effectManager, smoke.gameObject);

        var itemFactory = Add<ItemFactory>("ItemFactory");
        Field(itemFactory, "_itemPrefab").SetValue(itemFactory, ItemPrefab());

        var characterFactory = Add<CharacterFactory>("CharacterFactory");
        // Every character type except Max gets a prefab.
        var characterInfoList = Enum.GetValues<CharacterType>()
            .Where(type => type != CharacterType.Max)
            .Select(type => new CharacterFactory.CharacterInfo { type = type, prefab = CharacterPrefab(type) })
            .ToList();
        Field(characterFactory, "characterInfoList").SetValue(characterFactory, characterInfoList);

        // Screen centres are (102, 96), (270, 96) and (438, 96), and each area covers 96 x 96
        // pixels.
        AddArea(Add<CharacterButton>("CharacterButton"), new Vector2(-3.5f, -8f), new Vector2(2f, 2f));
        AddArea(Add<EnemyButton>("EnemyButton"), new Vector2(0f, -8f), new Vector2(2f, 2f));
        AddArea(Add<ItemButton>("ItemButton"), new Vector2(3.5f, -8f), new Vector2(2f, 2f));
    }

    /// <summary>The main camera: orthographic size 10 on the 540 x 960 portrait screen.</summary>
    private static Camera AddCamera()
    {
        var camera = Add<Camera>("Main Camera");
        camera.gameObject.tag = "MainCamera";
        // This shows 20 units over 960 pixels, which is 48 pixels per unit, with the world origin
        // at screen (270, 480).
        camera.orthographicSize = 10f;
        camera.transform.position = new Vector3(0f, 0f, -10f);
        return camera;
    }

    /// <summary>A trigger area that takes taps but is no obstacle.</summary>
    private static void AddArea(Component button, Vector2 position, Vector2 size)
    {
        button.transform.position = position;
        var area = button.gameObject.AddComponent<BoxCollider2D>();
        area.size = size;
        // A trigger reports overlaps but blocks nothing.
        area.isTrigger = true;
    }

    private static Item ItemPrefab()
    {
        var prefab = Engine.Prefab("Item");
        prefab.tag = "Item";
        prefab.AddComponent<SpriteRenderer>();
        prefab.AddComponent<Rigidbody2D>();
        prefab.AddComponent<CircleCollider2D>().radius = 0.4f;
        var item = prefab.AddComponent<Item>();
        Field(item, "_sprites").SetValue(item, new[] { "Food", "FoodBitten1", "FoodBitten2", "FoodBitten3" }.Select(name => new Sprite(name)).ToArray());
        return item;
    }

    private static Character CharacterPrefab(CharacterType type)
    {
        var prefab = Engine.Prefab(type.ToString());
        prefab.tag = "Character";
        prefab.AddComponent<SpriteRenderer>().sprite = new Sprite(type.ToString());
        // Of the animation controller, only the transition that a script waits on is written.
        prefab.AddComponent<Animator>().transitions = new[] { ("trgDamage", "Damage", 0.25f, 0.5f) };
        prefab.AddComponent<Rigidbody2D>();
        prefab.AddComponent<CircleCollider2D>().radius = 0.5f;
        // Boss and Cerulean get their own subclasses; every other type gets the plain Character.
        Character character = type == CharacterType.Boss ? prefab.AddComponent<CharacterBoss>()
            : type == CharacterType.Cerulean ? prefab.AddComponent<CharacterCerulean>()
            : prefab.AddComponent<Character>();
        character.Status.type = type;

        var message = AddChild<Message, Message.MessageType>(prefab, "Message");
        // The message bubble sits one unit, which is 48 pixels, above the character.
        message.transform.localPosition = new Vector3(0f, 1f, 0f);
        Field(character, "_message").SetValue(character, message);
        Field(character, "_characterEye").SetValue(character, AddChild<CharacterEye, CharacterEye.EyeType>(prefab, "Eye"));
        Field(character, "_characterMouth").SetValue(character, AddChild<CharacterMouth, CharacterMouth.MouthType>(prefab, "Mouth"));
        return character;
    }

    /// <summary>A child showing one sprite of its table, which has one sprite for each TSprite.</summary>
    private static T AddChild<T, TSprite>(GameObject parent, string name) where T : Component where TSprite : struct, Enum
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.AddComponent<SpriteRenderer>();
        var component = child.AddComponent<T>();
        var spriteTable = ScriptableObject.CreateInstance<SpriteTableData>();
        // One blank sprite for each enum name, in the order of the enum's values.
        Field(spriteTable, "_sprites").SetValue(spriteTable, Enum.GetNames<TSprite>().Select(sprite => new Sprite(sprite)).ToArray());
        Field(component, "_spriteTable").SetValue(component, spriteTable);
        return component;
    }

    private static T Add<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>A serialized field, private or not, as Unity's scene loader reaches it.</summary>
    public static FieldInfo Field(object target, string name)
    {
        var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        var type = target.GetType();
        // GetField does not return private fields declared on a base class, so the walk goes up
        // the chain; a name that no class declares runs past object and throws
        // NullReferenceException.
        while (type.GetField(name, flags) == null)
        {
            type = type.BaseType;
        }
        return type.GetField(name, flags);
    }
}
