/*
 * Drives a scripted race scene through text commands such as join, wait, press, trigger and speed,
 * then checks the game's singletons, UI elements and the console output the scene writes.
 * SceneTest sends Console output into a StringWriter before it builds a fresh RaceScene, so each
 * test starts from the same example scene and can search its log. Tests reach game state through
 * SingletonCO<T>.Instance, through private fields read by reflection, and through lines such as
 * animator triggers and FMOD events that appear in the log. The local player is actor 1, and
 * players added with join get actors 2, 3 and 4 in join order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scene is static state: one test at a time, each on a fresh example scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
    /// <summary>
    /// Collects every Console write, including what the scene prints while it is built, so tests
    /// can check it with Assert.Contains.
    /// </summary>
    protected readonly StringWriter Log = new StringWriter();
    protected readonly RaceScene Scene;

    protected SceneTest()
    {
        // Redirecting output before Build means messages written during scene setup also land in
        // Log.
        Console.SetOut(Log);
        Scene = RaceScene.Build();
    }

    /// <summary>
    /// A command the scene cannot parse returns RaceScene.Usage, so the assertion fails the test
    /// instead of letting a mistyped line pass silently.
    /// </summary>
    protected void Run(params string[] lines)
    {
        foreach (string line in lines)
            Assert.NotEqual(RaceScene.Usage, Scene.Run(line));
    }

    /// <summary>
    /// Three joins fill the room, and the room then counts down. The first test shows it is still
    /// counting down after 2 s and racing after 3.5 s.
    /// </summary>
    protected void StartRace() => Run("join Bob 1", "join Cid 2", "join Dan 3", "wait 3.5");

    protected static EngineerController Engineer => SingletonCO<EngineerController>.Instance;
    protected static AttackPanel Panel => SingletonCO<AttackPanel>.Instance;
    protected static List<SubPanelProblem> Problems => SingletonCO<ReparatorPanel>.Instance.SubPanelProblems;
    /// <summary>
    /// Index of the first active problem panel, or -1 when none is active.
    /// </summary>
    protected static int Shown => Problems.FindIndex(p => p.gameObject.activeSelf);
    protected static ItemEngineer Item => UnityEngine.Object.FindObjectOfType<ItemEngineer>();
    /// <summary>
    /// First throws when no racer has that actor number.
    /// </summary>
    protected static PlayerRace Racer(int actor) => SingletonCO<RaceHandler>.Instance.playersSorted.First(p => p.ActorNumber == actor);

    /// <summary>
    /// Reads a private instance field by exact name. An unknown name makes GetField return null,
    /// and GetValue then throws.
    /// </summary>
    protected static object Field(object target, string name)
        => target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
}

// Records the attack RPCs that reach a car.
public class AttackProbe : MonoBehaviour
{
    public int Received;
    /// <summary>
    /// PunRPC lets Photon invoke this method by name when an attack RPC targets the car.
    /// </summary>
    [PunRPC] public void ReceiveAttack() => Received++;
}

public class JobTests : SceneTest
{
    [Fact]
    public void Start_FullRoomCountsDownThenRacesWithATargetForEachOtherCar()
    {
        int roomIsFull = 0, endCountDown = 0;
        EventManager.StartListening("RoomIsFull", () => roomIsFull++);
        EventManager.StartListening("EndCountDown", () => endCountDown++);
        // Before anyone joins, the local player's indexCar custom property is 0.
        Assert.Equal(0, PhotonNetwork.LocalPlayer.CustomProperties["indexCar"]);
        Assert.True(SingletonCO<GameDatas>.Instance.LocalPlayer.photonView.IsMine);

        Run("join Bob 1", "join Cid 2", "join Dan 3", "wait 2");
        Assert.Equal((1, GameSituation.CountDown), (roomIsFull, SingletonCO<GameDatas>.Instance.GamePhase));
        // The extra 1.5 s brings the total to 3.5 s, which ends the countdown and raises
        // EndCountDown once.
        Run("wait 1.5");

        Assert.Equal((1, GameSituation.Racing), (endCountDown, SingletonCO<GameDatas>.Instance.GamePhase));
        Assert.DoesNotContain("References missing", Log.ToString());
        // Each target widget shows exactly one visual, so the active indices 1, 2 and 3 mean one
        // distinct car per opponent, in target order.
        Assert.Equal(new[] { 1, 2, 3 }, Scene.Targets.Select(t => ((List<GameObject>)Field(t, "_visuals")).FindIndex(v => v.activeSelf)));
    }

    [Fact]
    public void Items_MasterSpawnsOneItemWhileRacingAndThePickupCreditsIt()
    {
        // No item spawns before the race starts, even after 5 s.
        Run("wait 5");
        Assert.Null(Item);
        StartRace();
        Run("wait 4");
        ItemEngineer item = Item;
        Run("wait 10");
        // The same object is still there 10 s later, so the spawner does not add a second item
        // while one is waiting.
        Assert.Same(item, Item);
        int earned = item.Quantity;

        Run("pickup");

        // The quantity goes to bolts or to keys depending on the item type.
        Assert.Equal(earned, item.ItemType == ItemEngineerType.IE_Boulon ? Engineer.BoulonQuantity : Engineer.KeyQuantity);
        Assert.Contains("FMOD: event:/SFX/BoulonBonus", Log.ToString());
        Assert.Null(Item);
        // After the pickup, a new item appears within 8 s.
        Run("wait 8");
        Assert.NotNull(Item);
    }

    [Fact]
    public void Wallet_TextsStartAtZeroAndEachChangeRaisesOnUpdateMoney()
    {
        int raised = 0;
        EventManager.StartListening("OnUpdateMoney", () => raised++);
        Assert.Equal(("0", "0"), (Scene.Bolts.text, Scene.Keys.text));

        Engineer.EarnBoulons(4);
        Engineer.EarnKeys(2);
        Engineer.SpentBoulonAndKeys(new Vector2Int(1, 1));

        // 4 bolts minus 1 leaves 3, and 2 keys minus 1 leaves 1. The three calls raise
        // OnUpdateMoney four times in total.
        Assert.Equal(("3", "1", 4), (Scene.Bolts.text, Scene.Keys.text, raised));
    }

    [Fact]
    public void Attack_LastSlotReachesTheFourthPlayerSpendsBoltsAndRestartsTheCooldown()
    {
        StartRace();
        // The probe on actor 4's object counts the attack RPCs that reach that car.
        AttackProbe dan = Racer(4).gameObject.AddComponent<AttackProbe>();
        Engineer.EarnBoulons(5);

        Run("press RightTrigger");
        Assert.True(Panel._isOpen);
        // Action4 is the last slot. It aims at the fourth player and plays Target3's attack
        // trigger.
        Run("press Action4");

        // The attack cost 3 bolts: 5 - 3 = 2. It also closes the panel.
        Assert.Equal((1, 2, false), (dan.Received, Engineer.BoulonQuantity, Panel._isOpen));
        Assert.Contains("Target3 animator: trigger t_Attack", Log.ToString());
        // Attacking does not create problems for the attacker.
        Assert.All(Problems, p => Assert.Equal(0, p.levelProblem));
        // The cooldown gauge restarts near empty and is full again after 5 s.
        Assert.True(Scene.Cooldown.fillAmount < 0.1f);
        Run("wait 5");
        Assert.True(Scene.Cooldown.fillAmount >= 1);
    }

    [Fact]
    public void Attacked_RaisesOneProblemByOneLevelUpToItsHighest()
    {
        Run("attacked");
        Assert.Equal(1, Problems.Sum(p => p.levelProblem));

        // With 13 attacks in total, every level stays between 0 and 3.
        for (int i = 0; i < 12; i++)
            Run("attacked");

        Assert.All(Problems, p => Assert.InRange(p.levelProblem, 0, 3));
    }

    [Fact]
    public void Problems_BumpersAndDPadWrapBothWaysUnlessAMiniGameIsOpen()
    {
        // Both RightBumper and DPadRight move forward one panel, from 0 to 2. There are three
        // panels, so another step forward wraps to 0 and LeftBumper wraps back to 2.
        Run("press RightBumper", "press DPadRight");
        Assert.Equal(2, Shown);
        Run("press DPadRight");
        Assert.Equal(0, Shown);
        Run("press LeftBumper");
        Assert.Equal(2, Shown);
        Assert.Contains("LeftArrow animator: trigger t_Bump", Log.ToString());

        // While a mini-game is open, the navigation presses are ignored.
        Engineer.HasMiniGameOpen = true;
        Run("press DPadLeft", "press RightBumper");
        Assert.Equal(2, Shown);
    }

    [Fact]
    public void Repair_AlternatePressesFillTheGaugeUntilTheProblemIsRepaired()
    {
        Run("attacked");
        // Exactly one problem is at level 1. Because navigation wraps, this loop always reaches
        // it.
        while (Problems[Shown].levelProblem == 0)
            Run("press RightBumper");
        SubPanelProblem problem = Problems[Shown];

        Run("press Action1");
        // The sprite names are the button names the test presses.
        string left = Scene.LeftMash.sprite.name, right = Scene.RightMash.sprite.name;
        Assert.NotEqual(left, right);
        Assert.Equal(1.5f, Scene.LeftMash.transform.localScale.x);
        Run($"press {left}", $"press {right}", $"press {left}");
        // At level 1, each counted press adds 0.25, so three presses give 0.75 and the fourth
        // completes the repair.
        Assert.Equal(0.75f, Scene.MashJauge.fillAmount, 3);
        Run($"press {right}");

        Assert.Equal(0, problem.levelProblem);
        Assert.False(Scene.Mash.gameObject.activeSelf || Engineer.HasMiniGameOpen);
        // The repaired problem's panel stays visible.
        Assert.True(problem.gameObject.activeSelf);
    }

    [Fact]
    public void Race_RanksTheCarsAndCountsTheLapAfterTrigger66()
    {
        // Actor 2 passes triggers 1 to 10 and actor 3 passes 1 to 5, so actor 2 ranks first.
        Run("join Bob 1", "join Cid 2", "trigger 1-10 2", "trigger 1-5 3");
        Assert.Equal((1, 2), (Racer(2).RacePosition, Racer(3).RacePosition));

        // With no actor given, the triggers go to the local car. Passing 1 to 66 and finishing
        // counts a lap, resets TriggerNumber to 0 and puts the local car ahead of both others.
        Run("trigger 1-66", "finish");

        Assert.Equal((1, 0, 1), (Racer(1).CompleteLapsNumber, Racer(1).TriggerNumber, Racer(1).RacePosition));
        Assert.Equal(1, SingletonCO<RaceHandler>.Instance.TurnCounter);
    }

    [Fact]
    public void Speedometer_TurnsTheNeedleBySpeedAndSetsTheLevel()
    {
        Run("speed 25");

        // A speed of 25 turns the needle to 60 degrees and selects level 1.
        Assert.Equal(60, Scene.Needle.localRotation.eulerAngles.z, 2);
        Assert.Equal(1, Scene.Jauge.LevelSpeed);
    }

    [Fact]
    public void ScrollUVImage_ScrollsByItsSpeedEachFrame()
    {
        GameObject background = new GameObject("Background");
        RawImage image = background.AddComponent<RawImage>();
        ScrollUVImage scroll = background.AddComponent<ScrollUVImage>();
        // Set assigns private fields from name and value pairs.
        RaceScene.Set(scroll, ("_rawImage", image), ("_scrollSpeed", new Vector2(2, -1)));

        // One 0.5 s frame at speed (2, -1) moves the UV rect by (1, -0.5).
        Engine.Step(0.5f);

        Assert.Equal((1f, -0.5f), (image.uvRect.x, image.uvRect.y));
    }

    [Fact]
    public void AnimEvent_LaunchesItsEventAndDestroysItsObject()
    {
        AnimEvent animEvent = new GameObject("Anim").AddComponent<AnimEvent>();
        int launched = 0;
        animEvent._event = new UnityEngine.Events.UnityEvent();
        animEvent._event.AddListener(() => launched++);

        animEvent.LaunchAction();
        animEvent.AutoDestroy();

        Assert.Equal(1, launched);
        // Unity's overloaded == reports a destroyed object as null.
        Assert.True(animEvent.gameObject == null);
    }

    [Fact]
    public void SingletonCO_SecondInstanceLogsAndRemovesOnlyItsOwnComponent()
    {
        GameDatas first = SingletonCO<GameDatas>.Instance;
        GameObject second = new GameObject("Second");

        second.AddComponent<GameDatas>();

        Assert.Same(first, SingletonCO<GameDatas>.Instance);
        Assert.Contains("Please ensure there only one GameDatas", Log.ToString());
        // Unity's bool conversion is false for destroyed objects. Only the duplicate component
        // goes, while its GameObject and the first instance survive.
        Assert.True(second.GetComponent<GameDatas>() == null && second && first);
    }

    [Fact]
    public void Helpers_MoveRotateFromRGBAndThousands()
    {
        var list = new List<char> { 'a', 'b', 'c' };
        // Moving index 0 to 2 turns abc into bca. Moving 2 back to 0 restores abc, and a target
        // index equal to the count leaves it unchanged.
        list.Move(0, 2);
        Assert.Equal("bca", new string(list.ToArray()));
        list.Move(2, 0);
        list.Move(0, 3);
        Assert.Equal("abc", new string(list.ToArray()));

        Vector2 rotated = new Vector2(1, 0).Rotate(90);
        Assert.Equal((0, 1), (Math.Round(rotated.x, 4), Math.Round(rotated.y, 4)));
        Color red = Colors.FromRGB(255, 19, 73);
        // Each channel is divided by 255: 19/255 ≈ 0.0745 and 73/255 ≈ 0.2863, with alpha 1.
        Assert.Equal((1f, 0.0745f, 0.2863f, 1f), (red.r, (float)Math.Round(red.g, 4), (float)Math.Round(red.b, 4), red.a));
        Assert.Equal(("1 234 567", "1.234.567"), (1234567.ToThousandWithSpace(), 1234567.ToThousandWithDots()));
    }
}
