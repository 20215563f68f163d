/*
 * Plays each feature of the game through the Player commands that GameTest sends with Do. Taps on
 * fixed screen points press the title and bottom buttons, taps and drags at a creature's screen
 * position act on that creature, and waits and tilts move time and gravity forward. Each test
 * makes its own creatures and items, then checks the result through the game's singletons, scene
 * objects and save counters. The expected numbers assume a freshly made creature as the factory
 * gives it: the split and merge asserts show it starts at level 2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>One test for each thing the game does, played through its scenes and the stand-in's input.</summary>
public class PlayTests : GameTest
{
    [Fact]
    public void TitleStartButtonLoadsMain()
    {
        // The base constructor has already passed the title, so a second Player is made to show it
        // again; the single Title proves that, and the tap on the start button at 270 336 must
        // remove it and leave exactly one SystemManager.
        var player = new Player(TextWriter.Null);
        Assert.Single(All<Title>());

        player.Command("tap 270 336");

        Assert.Empty(All<Title>());
        Assert.Single(All<SystemManager>());
    }

    [Fact]
    public void MainFixesTheFrameRateAndPutsTheWallsOnTheViewsEdges()
    {
        // Loading Main must set 60 frames and no vSync; the target is then put back to 0 so that
        // the waits that follow run as fast as the base class set them.
        SceneManager.LoadScene("Main");
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(0, QualitySettings.vSyncCount);
        Application.targetFrameRate = 0;
        Do("wait 0.02");

        var walls = All<BoxCollider2D>().Where(c => c.name.EndsWith("Wall")).ToDictionary(c => c.name);
        // A wall's inner edge is its centre minus or plus half its size, so the view must span y
        // from -10 to 10 and x from -5.625 to 5.625, an area 20 high and 11.25 wide, whose width
        // is 9/16 of its height.
        Assert.Equal(10f, walls["TopWall"].transform.position.y - walls["TopWall"].size.y / 2f, 3);
        Assert.Equal(-10f, walls["BottomWall"].transform.position.y + walls["BottomWall"].size.y / 2f, 3);
        Assert.Equal(-5.625f, walls["LeftWall"].transform.position.x + walls["LeftWall"].size.x / 2f, 3);
        Assert.Equal(5.625f, walls["RightWall"].transform.position.x - walls["RightWall"].size.x / 2f, 3);
        // The one CharacterManager in the scene must be the very object that CharacterManager.I
        // returns.
        Assert.Same(All<CharacterManager>().Single(), CharacterManager.I);
        Assert.NotNull(ItemManager.I);
        Assert.NotNull(EffectManager.I);
        Assert.NotNull(ItemFactory.I);
        Assert.NotNull(TouchManager.I);
        Assert.Single(All<CharacterFactory>());
    }

    [Fact]
    public void CharacterButtonMakesAFriendThrownUpAndCountsIt()
    {
        // The sum over all kinds is used because the friend's kind is not fixed; only the total
        // must grow by one.
        int made = Save._createCounters.Sum();

        Do("tap 102 96");

        var friend = Assert.Single(All<Character>());
        // The kind is compared as an int range, so any kind whose enum value lies from Serval to
        // Boss passes.
        Assert.InRange((int)friend.Status.type, (int)CharacterType.Serval, (int)CharacterType.Boss);
        Assert.True(friend.Rigidbody.velocity.y > 40f);
        Assert.Equal(made + 1, Save._createCounters.Sum());
    }

    [Fact]
    public void EnemyButtonMakesACeruleanThrownUp()
    {
        // The middle button at 270 96 must make a Cerulean, both as the CharacterCerulean class
        // and as its status type.
        Do("tap 270 96");

        var enemy = Assert.Single(All<Character>());
        Assert.IsType<CharacterCerulean>(enemy);
        Assert.Equal(CharacterType.Cerulean, enemy.Status.type);
        Assert.True(enemy.Rigidbody.velocity.y > 40f);
    }

    [Fact]
    public void ItemButtonTossesFoodUp()
    {
        // The right button at 438 96 tosses one item; an upward speed above 5 and the plain Food
        // sprite show it was thrown and not yet bitten.
        Do("tap 438 96");

        var item = Assert.Single(All<Item>());
        Assert.True(item.GetComponent<Rigidbody2D>().velocity.y > 5f);
        Assert.Equal("Food", item.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void TiltPullsCreaturesFullyAndItemsByATenthAndCreaturesLean()
    {
        var boss = Make(CharacterType.Boss, 0f, 0f);
        var item = ItemFactory.I.Create(new Vector3(2f, 0f, 0f), Quaternion.identity);
        Do("wait 0.02");
        // Both bodies are stopped after a short wait, so the tilt alone sets the speeds read
        // below.
        boss.Rigidbody.velocity = Vector2.zero;
        item.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

        Do("tilt 1 0");

        // With a tilt of 1 the creature's x speed becomes 1 and the item's 0.1, a tenth, while the
        // creature leans 4.5 degrees.
        Assert.Equal(1f, boss.Rigidbody.velocity.x, 3);
        Assert.Equal(0.1f, item.GetComponent<Rigidbody2D>().velocity.x, 3);
        Assert.Equal(4.5f, boss.transform.rotation.eulerAngles.z, 1);

        // The rotation is reset so that only the new lean is measured. Unity reports eulerAngles.z
        // from 0 to 360, so a lean of -4.5 reads as 355.5, and DeltaAngle turns it back into a
        // signed -4.5.
        boss.transform.rotation = Quaternion.identity;
        Do("tilt -1 0");
        Assert.Equal(-4.5f, Mathf.DeltaAngle(0f, boss.transform.rotation.eulerAngles.z), 1);
    }

    [Fact]
    public void TapsCostHpThenSplitAndAtLevelZeroVanishInSmoke()
    {
        var serval = Make(CharacterType.Serval, 0f);
        // The release counter is read at the Serval index before the last tap removes a creature.
        int released = Save._releaseCounters[(int)CharacterType.Serval];

        Do($"tap {At(serval)}");
        Assert.Equal(90f, serval.Status.hp);

        // A tap took 10 hp above, 100 down to 90, so at 10 hp the next tap empties it, and the
        // level 2 creature splits into two halves at level 1.
        serval.Status.hp = 10f;
        Do($"tap {At(serval)}");
        var halves = All<Character>();
        Assert.Equal(2, halves.Length);
        Assert.All(halves, half => Assert.Equal(1, half.Status.level));

        // A level 1 creature has no lower level to split into, so emptying its hp removes it,
        // leaves one Smoke and counts one Serval release.
        var last = halves[0];
        last.Status.hp = 10f;
        Do($"tap {At(last)}");
        Assert.Single(All<Character>());
        Assert.Single(All<Smoke>());
        Assert.Equal(released + 1, Save._releaseCounters[(int)CharacterType.Serval]);

        // The smoke must be gone within one second.
        Do("wait 1");
        Assert.Empty(All<Smoke>());
    }

    [Fact]
    public void AHeldCreatureFollowsTheFingerAndIsThrownOnRelease()
    {
        var boss = Make(CharacterType.Boss, 0f);

        // The held creature is checked against the first move point, 200 300, and not against the
        // later 220 330, so at the time of the check it sits one move behind the finger.
        Do($"down {At(boss)}");
        Do("move 200 300");
        Do("move 220 330");
        Assert.Equal(new Vector2(200f, 300f), (Vector2)Camera.main.WorldToScreenPoint(boss.transform.position));

        Do("up");
        // The throw speed is 0.6 times the last finger step: the 20 and 30 pixels from 200 300 to
        // 220 330 give 12 and 18.
        Assert.Equal(12f, boss.Rigidbody.velocity.x, 2);
        Assert.Equal(18f, boss.Rigidbody.velocity.y, 2);
    }

    [Fact]
    public void SameKindCreaturesHeldTogetherBecomeOneALevelUp()
    {
        var first = Make(CharacterType.Serval, -3f);
        var second = Make(CharacterType.Serval, 3f);
        // first is the creature that remains: two level 2 Servals make one at level 3, and its hp
        // of 50 is raised to the full 100.
        first.Status.hp = 50f;

        Do($"down {At(first)}");
        Do($"down {At(second)}");
        Do("up");

        var merged = Assert.Single(All<Character>());
        Assert.Same(first, merged);
        Assert.Equal(3, merged.Status.level);
        // Math.Abs ignores the sign of the x scale; only its size, 1.5 at level 3, is checked.
        Assert.Equal(1.5f, Math.Abs(merged.transform.localScale.x), 3);
        Assert.Equal(100f, merged.Status.hp);
    }

    [Fact]
    public void CreaturesThatMeetLoseHpByBothSpeedsAndReactByKind()
    {
        // With no tilt, only the speeds set below carry the two Bosses together.
        Do("tilt 0 0");
        var left = Make(CharacterType.Boss, -2f, 0f);
        var right = Make(CharacterType.Boss, 2f, 0f);
        left.Rigidbody.velocity = new Vector2(30f, 0f);
        right.Rigidbody.velocity = new Vector2(-20f, 0f);

        Do("wait 0.1");

        // Each Boss loses 5 of its 100 hp, a tenth of the 50 closing speed made from 30 and -20,
        // and both lose the same amount.
        Assert.Equal(95f, left.Status.hp, 3);
        Assert.Equal(95f, right.Status.hp, 3);

        // A Serval and a Kaban dropped 0.8 apart must both turn to Smile when they meet.
        var serval = Make(CharacterType.Serval, -0.4f, 5f);
        var kaban = Make(CharacterType.Kaban, 0.4f, 5f);
        Assert.Equal("CharacterStateSmile", Mood(serval));
        Assert.Equal("CharacterStateSmile", Mood(kaban));
    }

    [Fact]
    public void ACreatureThatTouchesFoodTakesABiteAndGetsFullHp()
    {
        // The Serval stands at -3 where the tossed food lands within three seconds; each bite must
        // raise both exp and the eat counter by one, so an exp of 1 to 4 also gives the counter's
        // growth.
        var serval = Make(CharacterType.Serval, -3f);
        serval.Status.hp = 50f;
        int meals = Save._eatCounter;

        Do("tap 438 96");
        Do("wait 3");

        Assert.InRange(serval.Status.exp, 1, 4);
        Assert.Equal(meals + serval.Status.exp, Save._eatCounter);
        Assert.Equal(100f, serval.Status.hp);
        // Every remaining item must show the sprite numbered by the bites taken; after four bites
        // the food is gone, and Assert.All over no items passes.
        Assert.All(All<Item>(), item => Assert.Equal("FoodBitten" + serval.Status.exp, item.GetComponent<SpriteRenderer>().sprite.name));
    }

    [Fact]
    public void ACreatureUnderTenHpTurnsSadAndShoutsYabai()
    {
        var serval = Make(CharacterType.Serval, 0f);
        // 5 hp is below the 10 hp line, so one short wait must make the creature Sad and show the
        // YABAI bubble.
        serval.Status.hp = 5f;

        Do("wait 0.02");

        Assert.Equal("CharacterStateSad", Mood(serval));
        var message = (Message)Scenes.Field(serval, "_message").GetValue(serval);
        Assert.True(message.gameObject.activeSelf);
        Assert.Equal("YABAI", message.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void ACeruleanRemovesOtherKindsItTouchesAndTheSecondTapRemovesIt()
    {
        var serval = Make(CharacterType.Serval, -3f);
        var cerulean = Make(CharacterType.Cerulean, 3f);

        // The first tap does not remove a Cerulean; it tints it to (1, 0.4, 0.4). A Unity object
        // converts to false once it is destroyed, which is what Assert.True and Assert.False read
        // here.
        Do($"tap {At(cerulean)}");
        Assert.Equal(new Color(1f, 0.4f, 0.4f), cerulean.GetComponent<SpriteRenderer>().color);
        Assert.True(cerulean);
        // Placed 0.5 from the Serval, the Cerulean touches it, and within 0.05 s the Serval must
        // be removed.
        cerulean.transform.position = serval.transform.position + new Vector3(0.5f, 0f, 0f);
        Do("wait 0.05");
        Assert.False(serval);

        Do($"tap {At(cerulean)}");
        Assert.False(cerulean);
    }

    [Fact]
    public void TheMessageBubblePopsInHoldsThreeSecondsThenHides()
    {
        var serval = Make(CharacterType.Serval, 0f);
        var message = (Message)Scenes.Field(serval, "_message").GetValue(serval);

        // The pop-in ends by 0.55 s at scale 1.
        serval.Shout(Message.MessageType.SUGOI);
        Do("wait 0.55");
        Assert.True(message.gameObject.activeSelf);
        Assert.Equal(1f, message.transform.localScale.x, 3);

        // A new shout starts again from scale 0 with the new sprite. The bubble is still shown at
        // 3.5 s and hidden by 3.85 s, which brackets a three second hold after the pop-in.
        serval.Shout(Message.MessageType.NANODA);
        Assert.Equal(0f, message.transform.localScale.x);
        Do("wait 3.5");
        Assert.True(message.gameObject.activeSelf);
        Assert.Equal("NANODA", message.GetComponent<SpriteRenderer>().sprite.name);
        Do("wait 0.35");
        Assert.False(message.gameObject.activeSelf);
    }

    [Fact]
    public void APauseSavesTheCountersAndTheNextStartLoadsThem()
    {
        // The friend tap changes a counter before the pause, and the saved file must equal
        // JsonUtility's JSON of the live data.
        Do("tap 102 96");
        Do("pause");
        var saved = File.ReadAllText(Path.Combine(DataFolder, "SaveData.json"));
        Assert.Equal(JsonUtility.ToJson(Save), saved);

        // The eat counter in the file is replaced with a distinct value, and a fresh start past
        // the title must load it into SaveManager.
        File.WriteAllText(Path.Combine(DataFolder, "SaveData.json"), saved.Replace("\"_eatCounter\":" + Save._eatCounter, "\"_eatCounter\":4242"));
        new Player(TextWriter.Null).Command("tap 270 336");
        Assert.Equal(4242, Save._eatCounter);
    }

    [Fact]
    public void EyesAndMouthsShowTheChosenSprite()
    {
        var serval = Make(CharacterType.Serval, 0f);
        var eye = (CharacterEye)Scenes.Field(serval, "_characterEye").GetValue(serval);
        var mouth = (CharacterMouth)Scenes.Field(serval, "_characterMouth").GetValue(serval);

        // Each Change must set the named sprite on that part's own SpriteRenderer.
        eye.Change(CharacterEye.EyeType.CommonSad);
        mouth.Change(CharacterMouth.MouthType.Chuu);

        Assert.Equal("CommonSad", eye.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("Chuu", mouth.GetComponent<SpriteRenderer>().sprite.name);
    }
}
