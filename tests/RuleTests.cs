/*
 * Checks the rules behind the behaviours in JobTests: when the attack panel may open and what
 * blocks an attack, how spawn weights choose an item, whose pickups count, which triggers a car
 * accepts, which mash presses count, and how EventManager dispatches events. Each test starts on a
 * fresh scene from SceneTest and changes weights, fields or flags directly before it sends
 * commands.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RuleTests : SceneTest
{
    [Fact]
    public void AttackPanel_NeedsRacingNoMiniGameAFullCooldownAndThePriceToOpenOnly()
    {
        // 3 bolts is exactly the attack price. Even so, the panel cannot open before the race
        // starts.
        Engineer.EarnBoulons(3);
        Run("press RightTrigger");
        Assert.False(Panel._isOpen);
        StartRace();
        Engineer.HasMiniGameOpen = true;
        Run("press RightTrigger");
        Assert.False(Panel._isOpen);
        Engineer.HasMiniGameOpen = false;
        // An empty cooldown blocks opening even when every other condition holds.
        RaceScene.Set(Panel, ("_coolDown", 0f));
        Run("press RightTrigger");
        Assert.False(Panel._isOpen);

        Run("wait 5", "press RightTrigger");
        Assert.True(Panel._isOpen);
        // Once the panel is open, pressing again with an empty cooldown does not close it.
        RaceScene.Set(Panel, ("_coolDown", 0f));
        Run("press RightTrigger");
        Assert.True(Panel._isOpen);
        Run("wait 5");
        // Targets[2] is the Action4 slot. Attacking a hidden target spends nothing and leaves the
        // panel open.
        Scene.Targets[2].gameObject.SetActive(false);
        Run("press Action4");
        Assert.Equal((3, true), (Engineer.BoulonQuantity, Panel._isOpen));

        // With no bolts left, opening fails and plays the CannotOpen animation.
        Engineer.SpentBoulonAndKeys(new Vector2Int(3, 0));
        Run("press RightTrigger");
        Assert.False(Panel._isOpen);
        Run("press RightTrigger");
        Assert.False(Panel._isOpen);
        Assert.Contains("AttackPanel animator: trigger t_CannotOpen", Log.ToString());
    }

    [Fact]
    public void PopItem_PicksTheEntryThatTheRollFallsInWithItsQuantity()
    {
        List<ItemProba> probas = Scene.PopItem.AllItemProbas;
        // Weights of 0 and 100 force entry 1, which spawns KeyItem with the quantity set here.
        probas[0].SpawnProba = 0;
        probas[1].SpawnProba = 100;
        probas[1].Quantity = 7;

        StartRace();
        Run("wait 4");

        Assert.Equal(("KeyItem", 7), (Item.name, Item.Quantity));
    }

    [Fact]
    public void PopItem_ARollThatNoWeightCoversSpawnsNothingAndTheSpawnerTriesAgain()
    {
        // With every weight at 0, no entry covers the roll. The spawner logs this and tries again,
        // and once a weight is restored an item appears within 8 s.
        Scene.PopItem.AllItemProbas.ForEach(p => p.SpawnProba = 0);

        StartRace();
        Run("wait 4");

        Assert.Null(Item);
        Assert.Contains("Can't Choose an ItemProba in PopItem", Log.ToString());
        Scene.PopItem.AllItemProbas[0].SpawnProba = 100;
        Run("wait 8");
        Assert.NotNull(Item);
    }

    [Fact]
    public void Pickup_ByAnotherPlayersCarCreditsNothingHere()
    {
        StartRace();
        Run("wait 4");

        // A trigger from another racer's collider credits nothing to the local wallet and leaves
        // the item in place.
        Item.gameObject.SendMessage("OnTriggerEnter", Racer(2).GetComponent<Collider>());
        Run("wait 1");

        Assert.Equal((0, 0), (Engineer.BoulonQuantity, Engineer.KeyQuantity));
        Assert.NotNull(Item);
    }

    [Fact]
    public void PlayerRace_CountsOnlyTheNextTriggerAndNoLapBeforeTrigger66()
    {
        // Only the next trigger counts: 2 is skipped at 0, 1 counts, the repeated 1 and the jump
        // to 3 are ignored.
        Run("trigger 2", "trigger 1", "trigger 1", "trigger 3");
        Assert.Equal(1, Racer(1).TriggerNumber);

        // Reaching 65 and finishing counts no lap. The lap needs trigger 66.
        Run("trigger 2-65", "finish");
        Assert.Equal((0, 65), (Racer(1).CompleteLapsNumber, Racer(1).TriggerNumber));
        Run("trigger 66", "finish");
        Assert.Equal((1, 0), (Racer(1).CompleteLapsNumber, Racer(1).TriggerNumber));
    }

    [Fact]
    public void MiniGameMash_CountsOnlyTheAwaitedButtonAtItsLevelsValue()
    {
        Problems[0].levelProblem = 2;
        Run("press Action1");
        string left = Scene.LeftMash.sprite.name, right = Scene.RightMash.sprite.name;

        Run($"press {right}", $"press {left}", $"press {left}");
        // At level 2, each counted press adds 0.125. The first press is not counted, the left
        // press counts, and the repeated left press does not.
        Assert.Equal(0.125f, Scene.MashJauge.fillAmount, 3);
        Run($"press {right}");
        Assert.Equal(0.25f, Scene.MashJauge.fillAmount, 3);
    }

    [Fact]
    public void EventManager_CallsEveryListenerOfTheNameAndIgnoresUnknownNames()
    {
        int first = 0, second = 0;
        EventManager.StartListening("Test", () => first++);
        EventManager.StartListening("Test", () => second++);

        EventManager.TriggerEvent("Test");
        // A name with no listeners triggers nothing and does not throw.
        EventManager.TriggerEvent("Unknown");

        Assert.Equal((1, 1), (first, second));
    }
}
