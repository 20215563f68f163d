/*
 * Checks the rules beneath play one at a time: the mood changes of the creatures' states and how
 * long they last, knock-outs, bites and level rises, merges, and the Ceruleans. Single-frame rules
 * are driven with Engine.Frame and timed ones with wait commands. A mood is read as the class name
 * of the current state.
 */
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>The rules and branches that play rests on.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void AFingerDownThatLeavesHpPutsTheCreatureInDamageUntilItsAnimationEnds()
    {
        // A finger down costs hp without emptying it, so the Serval enters Damage; it is still in
        // Damage at 0.5 s and back in Idle by 0.8 s, which brackets the animation's length.
        var serval = Make(CharacterType.Serval, 0f);

        Do($"down {At(serval)}");
        Assert.Equal("CharacterStateDamage", Mood(serval));

        Do("wait 0.5");
        Assert.Equal("CharacterStateDamage", Mood(serval));
        Do("wait 0.3");
        Assert.Equal("CharacterStateIdle", Mood(serval));
    }

    [Fact]
    public void IdleTurnsToConfusionEscapeOrSadAndEachEndsBackInIdle()
    {
        var serval = Make(CharacterType.Serval, 0f);

        // A speed of 30 is enough for Confusion, and one frame at rest brings it back to Idle.
        serval.Rigidbody.velocity = new Vector2(30f, 0f);
        Engine.Frame();
        Assert.Equal("CharacterStateConfusion", Mood(serval));
        serval.Rigidbody.velocity = Vector2.zero;
        Engine.Frame();
        Assert.Equal("CharacterStateIdle", Mood(serval));

        // 5 hp turns the creature Sad and 10 hp turns it back, so Sad holds only below 10.
        serval.Status.hp = 5f;
        Engine.Frame();
        Assert.Equal("CharacterStateSad", Mood(serval));
        serval.Status.hp = 10f;
        Engine.Frame();
        Assert.Equal("CharacterStateIdle", Mood(serval));

        // A Cerulean made 4.5 to the right sets Escape at once; within 0.5 s the Serval must have
        // run more than 1 to the left, away from it.
        serval.Rigidbody.velocity = Vector2.zero;
        float x = serval.transform.position.x;
        var cerulean = Make(CharacterType.Cerulean, x + 4.5f);
        Assert.Equal("CharacterStateEscape", Mood(serval));
        Do("wait 0.5");
        Assert.True(serval.transform.position.x < x - 1f);
        // Destroy takes effect at the end of the frame, so the first frame removes the Cerulean
        // and the second lets Escape see that it is gone.
        Object.Destroy(cerulean.gameObject);
        Engine.Frame();
        Engine.Frame();
        Assert.Equal("CharacterStateIdle", Mood(serval));
    }

    [Fact]
    public void TenSecondsOfIdleSleepAndTenSecondsOfSmileSing()
    {
        var serval = Make(CharacterType.Serval, 0f);
        // The finger down first puts the Serval in Damage, so the ten idle seconds start after
        // that; this is why it is still Idle at 10.2 s and asleep by 10.8 s.
        Do($"down {At(serval)}");
        Do("wait 10.2");
        Assert.Equal("CharacterStateIdle", Mood(serval));
        Do("wait 0.6");
        Assert.Equal("CharacterStateSleep", Mood(serval));
        Do("up");

        Do("tilt 0 -3");
        // Smile is set directly, and it must still hold at 9.9 s and have turned to Song by 10.1
        // s.
        serval.StateContext.ChangeState(CharacterStateEnum.Smile);
        Do("wait 9.9");
        Assert.Equal("CharacterStateSmile", Mood(serval));
        Do("wait 0.2");
        Assert.Equal("CharacterStateSong", Mood(serval));
    }

    /// <summary>
    /// The Serval meets each partner 0.8 apart: an idle partner of its own kind makes it Huu, while
    /// a sleeping or singing Kaban is copied.
    /// </summary>
    [Theory]
    [InlineData(CharacterType.Serval, CharacterStateEnum.Idle, "CharacterStateHuu")]
    [InlineData(CharacterType.Kaban, CharacterStateEnum.Sleep, "CharacterStateSleep")]
    [InlineData(CharacterType.Kaban, CharacterStateEnum.Song, "CharacterStateSong")]
    public void AnIdleCreatureCopiesASleepingOrSingingPartnerElseReactsByKind(CharacterType partnerType, CharacterStateEnum partnerMood, string mood)
    {
        var serval = Make(CharacterType.Serval, -3f, 5f);
        var partner = Make(partnerType, 3f, 5f);
        partner.StateContext.ChangeState(partnerMood);

        partner.transform.position = serval.transform.position + new Vector3(0.8f, 0f, 0f);
        Engine.Frame();

        Assert.Equal(mood, Mood(serval));
    }

    [Fact]
    public void ACollisionKnockOutSplitsALevelTwoAndRemovesALevelOne()
    {
        // Both have 1 hp and close at a combined speed of 20, so the meeting empties both. The
        // level 1 Serval is removed with one Smoke, while the Kaban, left at its starting level,
        // splits into two level 1 creatures.
        var serval = Make(CharacterType.Serval, -0.6f, 5f);
        var kaban = Make(CharacterType.Kaban, 0.6f, 5f);
        serval.Status.level = 1;
        serval.Status.hp = 1f;
        kaban.Status.hp = 1f;
        serval.Rigidbody.velocity = new Vector2(10f, 0f);
        kaban.Rigidbody.velocity = new Vector2(-10f, 0f);

        Do("wait 0.05");

        Assert.False(serval);
        Assert.Single(All<Smoke>());
        var kabans = All<Character>();
        Assert.Equal(2, kabans.Length);
        Assert.All(kabans, k => Assert.Equal(1, k.Status.level));
    }

    [Fact]
    public void FoodIsGoneAfterFourBitesAndTheLevelRisesPastLevelCubedTimesThreeMealsUpToFour()
    {
        // Each Use takes one bite: after the first the sprite is FoodBitten1, the item still
        // exists after three, and the fourth destroys it, which shows once a frame has passed.
        var item = ItemFactory.I.Create(Vector3.zero, Quaternion.identity);
        Engine.Frame();
        item.Use();
        Assert.Equal("FoodBitten1", item.GetComponent<SpriteRenderer>().sprite.name);
        item.Use();
        item.Use();
        Assert.True(item);
        item.Use();
        Engine.Frame();
        Assert.False(item);

        // With one bite per Feed, the bar at level 2 is 2³ × 3 = 24: exp 23 reaches 24 and stays
        // at level 2, and the next bite passes it, so the level becomes 3 with exp reset and scale
        // 1.5.
        var serval = Make(CharacterType.Serval, 0f);
        serval.Status.exp = 23;
        Feed(serval);
        Assert.Equal(2, serval.Status.level);
        Feed(serval);
        Assert.Equal(3, serval.Status.level);
        Assert.Equal(0, serval.Status.exp);
        Assert.Equal(1.5f, Math.Abs(serval.transform.localScale.x), 3);

        // 192 is 4³ × 3, so one more bite passes the bar, yet the level stays at 4.
        serval.Status.level = 4;
        serval.Status.exp = 192;
        Feed(serval);
        Assert.Equal(4, serval.Status.level);
    }

    /// <summary>
    /// Destroying the food after one frame limits each call to one frame of contact; the second
    /// frame lets the destroy take effect before the next check.
    /// </summary>
    private static void Feed(Character character)
    {
        var item = ItemFactory.I.Create(character.transform.position, Quaternion.identity);
        Engine.Frame();
        Object.Destroy(item.gameObject);
        Engine.Frame();
    }

    [Fact]
    public void ACreatureChasesFoodWhileAnyRemains()
    {
        // The food 8 to the right puts the resting Serval into Eat, and within 0.2 s it must be
        // heading toward it faster than 3.
        var serval = Make(CharacterType.Serval, -4f);
        var item = ItemFactory.I.Create(new Vector3(4f, -9.5f, 0f), Quaternion.identity);
        serval.Rigidbody.velocity = Vector2.zero;
        Engine.Frame();
        Assert.Equal("CharacterStateEat", Mood(serval));
        Do("wait 0.2");
        Assert.True(serval.Rigidbody.velocity.x > 3f);

        // Once no item remains, the Serval must return to Idle.
        Object.Destroy(item.gameObject);
        Do("wait 0.05");
        Assert.Equal("CharacterStateIdle", Mood(serval));
    }

    [Fact]
    public void AHeldCreaturePushedOntoItsKindMergesOtherKindsDoNotAndLevelsStopAtFour()
    {
        var held = Make(CharacterType.Serval, -3f);
        var other = Make(CharacterType.Serval, 3f);
        var kaban = Make(CharacterType.Kaban, 0f, 5f);

        // A move that pushes the held Serval onto another, with no second finger, is enough to
        // merge them within 0.05 s.
        Do($"down {At(held)}");
        Do($"move {At(other)}");
        Do("wait 0.05");
        Assert.False(other);
        Assert.Equal(3, held.Status.level);

        // A second finger on a Kaban followed by a release must not merge different kinds, so two
        // creatures remain.
        Do($"down {At(kaban)}");
        Do("up");
        Assert.Equal(2, All<Character>().Length);

        // With both at level 4, the merge still removes fourth but keeps held at 4.
        var fourth = Make(CharacterType.Serval, 3f);
        held.Status.level = 4;
        fourth.Status.level = 4;
        Do($"down {At(held)}");
        Do($"down {At(fourth)}");
        Do("up");
        Assert.Equal(4, held.Status.level);
        Assert.False(fourth);
    }

    [Fact]
    public void CeruleansSpareTheirKindAndABossHasNoMoods()
    {
        // Two Ceruleans 0.5 apart must both survive a tenth of a second, and a Boss at 5 hp, low
        // enough to make other kinds Sad, must stay in CharacterStateEmpty.
        var boss = Make(CharacterType.Boss, -4f);
        var cerulean = Make(CharacterType.Cerulean, 3f);
        var second = Make(CharacterType.Cerulean, 3.5f);
        boss.Status.hp = 5f;

        Do("wait 0.1");

        Assert.True(cerulean);
        Assert.True(second);
        Assert.IsType<CharacterStateEmpty>(boss.StateContext.CurrentState);
    }
}
