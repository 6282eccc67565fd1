// The example: does Unity's part for the scripts of src/. It builds the race scene in code, as the
// scene file would, runs its frames at a fixed step and turns each typed line into what the gamepad,
// the physics and the other clients deliver, then prints one status line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using InControl;
using Photon.Pun;
using Photon.Realtime;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RaceScene
{
    public const float FrameTime = 0.1f;
    public const string Usage = "usage: join NAME CAR | wait SECONDS | press CONTROL | trigger N[-M] [ACTOR] | finish [ACTOR] | pickup | speed V | attacked";

    public TextMeshProUGUI Bolts, Keys;
    public Image Cooldown, LeftMash, RightMash, MashJauge;
    public MiniGameMash Mash;
    public JaugeSpeed Jauge;
    public Transform Needle;
    public List<AttackTargetMiniature> Targets = new List<AttackTargetMiniature>();
    public PopItem PopItem;
    private readonly List<RaceTrigger> _triggers = new List<RaceTrigger>();
    private TriggerFinishLine _finishLine;

    static void Main()
    {
        RaceScene scene = Build();
        Console.WriteLine(scene.Status());
        string line;
        while ((line = Console.ReadLine()) != null)
            Console.WriteLine(scene.Run(line));
    }

    /// <summary>A fresh scene, after its first frames: this client is in its room with its car.</summary>
    public static RaceScene Build()
    {
        Engine.Reset();
        PhotonNetwork.Disconnect();
        RaceScene scene = new RaceScene();

        Add<EventManager>("EventManager");
        Add<GameDatas>("GameDatas");
        Add<LocalInputManager>("LocalInputManager");
        Add<RaceHandler>("RaceHandler");
        for (int i = 1; i <= 66; i++)
            scene._triggers.Add(Add<RaceTrigger>("RaceTrigger " + i, ("Number", i)));
        scene._finishLine = Add<TriggerFinishLine>("FinishLine");

        scene.PopItem = Add<PopItem>("PopItem",
            ("AllItemProbas", new List<ItemProba>
            {
                new ItemProba { ItemGameObject = Prefab<ItemEngineer>("BoltItem", () => Item("BoltItem", ItemEngineerType.IE_Boulon)), SpawnProba = 70, Quantity = 3 },
                new ItemProba { ItemGameObject = Prefab<ItemEngineer>("KeyItem", () => Item("KeyItem", ItemEngineerType.IE_Key)), SpawnProba = 30, Quantity = 1 },
            }),
            ("FirstDelayBetweenSpawns", new Vector2(2, 4)), ("BasicDelayBetweenSpawns", new Vector2(4, 8)));

        scene.Needle = new GameObject("Needle").transform;
        scene.Needle.localRotation = Quaternion.Euler(0, 0, 120);
        scene.Jauge = Add<JaugeSpeed>("JaugeSpeed", ("_limitSpeeds", new List<int> { 10, 30, 60 }),
            ("_maxAngle", 240f), ("_maxSpeed", 100f), ("_rootArrow", scene.Needle));

        scene.LeftMash = Add<Image>("LeftMash");
        scene.RightMash = Add<Image>("RightMash");
        scene.MashJauge = Add<Image>("MashJauge");
        var buttons = new[] { InputControlType.Action2, InputControlType.Action3, InputControlType.Action4, InputControlType.DPadUp }
            .Select(b => new ButtonController { _buttonInput = b, _spriteButton = new Sprite { name = b.ToString() } }).ToList();
        scene.Mash = Add<MiniGameMash>("MiniGameMash", ("_leftMash", scene.LeftMash), ("_rightMash", scene.RightMash),
            ("_scaleMash", 1.5f), ("_spritesButton", buttons), ("_mashByLevels", new List<float> { 4, 8, 12 }), ("_jauge", scene.MashJauge));
        Animator mashAnimator = scene.Mash.gameObject.AddComponent<Animator>();
        Set(scene.Mash, ("_animatorRepair", mashAnimator), ("_minigamePanelAnimator", mashAnimator));
        scene.Mash.gameObject.SetActive(false);

        var problems = new[] { "Engine", "FrontWheels", "BackWheels" }
            .Select(name => Add<SubPanelProblem>(name, ("_maxLevel", 3), ("_miniGame", (MiniGameRepair)scene.Mash))).ToList();
        ReparatorPanel reparatorPanel = Add<ReparatorPanel>("ReparatorPanel", ("_subPanelProblems", problems));

        for (int i = 1; i <= 3; i++)
        {
            var visuals = Enumerable.Range(0, 4).Select(car => new GameObject($"Target{i} Car{car}")).ToList();
            visuals.ForEach(visual => visual.SetActive(false));
            AttackTargetMiniature target = Add<AttackTargetMiniature>("Target" + i, ("_visuals", visuals));
            Set(target, ("_animator", target.gameObject.AddComponent<Animator>()));
            target.gameObject.SetActive(false);
            scene.Targets.Add(target);
        }
        scene.Cooldown = Add<Image>("CoolDownJauge");
        AttackPanel attackPanel = Add<AttackPanel>("AttackPanel", ("_attackedTargets", scene.Targets), ("_coolDownJauge", scene.Cooldown),
            ("_cooldownDuration", 5f), ("_priceAttackInBoulons", 3));
        Set(attackPanel, ("_panelAnimator", attackPanel.gameObject.AddComponent<Animator>()));

        scene.Bolts = Add<TextMeshProUGUI>("BoulonText");
        scene.Keys = Add<TextMeshProUGUI>("KeyText");
        Add<EngineerController>("EngineerController", ("_jaugeSpeed", scene.Jauge), ("_modelViewer", Add<ModelViewer>("ModelViewer")),
            ("_attackPanel", attackPanel), ("_reparatorPanel", reparatorPanel), ("_rightArrow", Add<Animator>("RightArrow")),
            ("_leftArrow", Add<Animator>("LeftArrow")), ("_boulonText", scene.Bolts), ("_keyText", scene.Keys));

        Add<Launcher>("Launcher", ("_playerPrefab", Prefab<PlayerRace>("Car", Car)), ("_indexCar", 0), ("_countDownDuration", 3f));

        Engine.Step(FrameTime);
        Engine.Step(FrameTime);
        return scene;
    }

    static GameObject Car()
    {
        GameObject car = new GameObject("Car");
        car.AddComponent<PhotonView>();
        BuddyController buddy = car.AddComponent<BuddyController>();
        buddy._rigidbody = car.AddComponent<Rigidbody>();
        car.AddComponent<Collider>();
        car.AddComponent<PlayerRace>().car = buddy;
        return car;
    }

    static GameObject Item(string name, ItemEngineerType type)
    {
        GameObject item = new GameObject(name);
        item.AddComponent<PhotonView>();
        item.AddComponent<ItemEngineer>().ItemType = type;
        return item;
    }

    // A networked prefab: registered with Photon by its name, and kept out of the scene.
    static T Prefab<T>(string name, Func<GameObject> build)
    {
        PhotonNetwork.PrefabPool[name] = build;
        GameObject prefab = build();
        prefab.SetActive(false);
        return prefab.GetComponent<T>();
    }

    static T Add<T>(string name, params (string field, object value)[] fields) where T : Component, new()
        => Set(new GameObject(name).AddComponent<T>(), fields);

    // Unity's loader: gives a component the values of its serialized fields.
    public static T Set<T>(T component, params (string field, object value)[] fields) where T : Component
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        foreach (var (field, value) in fields)
        {
            Type type = component.GetType();
            while (type.GetField(field, flags) == null)
                type = type.BaseType;
            type.GetField(field, flags).SetValue(component, value);
        }
        return component;
    }

    /// <summary>Carries out one typed command, then prints the status, or the usage line when it is not understood.</summary>
    public string Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A press lasts two frames: WasPressed shows in the first, the release in the second.
        int frames = 2;
        switch (words.FirstOrDefault())
        {
            case "join" when words.Length == 3 && int.TryParse(words[2], out int car) && car >= 0 && car < 4:
                Player player = PhotonNetwork.AddPlayer(words[1]);
                if (player == null)
                    return "the room is full";
                player.SetCustomProperties(new Hashtable { { "indexCar", car } });
                PhotonNetwork.Instantiate(player, "Car", Vector3.zero, Quaternion.identity);
                break;
            case "wait" when words.Length == 2 && float.TryParse(words[1], out float seconds) && seconds >= 0:
                frames = (int)Math.Round(seconds / FrameTime);
                break;
            case "press" when words.Length == 2 && Enum.TryParse(words[1], true, out InputControlType control) && Enum.IsDefined(control):
                InputManager.ActiveDevice.GetControl(control).Press();
                break;
            case "trigger" when words.Length >= 2 && Racer(words, 2) is PlayerRace racer && TriggerRange(words[1], out int first, out int last):
                for (int n = first; n <= last; n++)
                    _triggers[n - 1].gameObject.SendMessage("OnTriggerEnter", racer.GetComponent<Collider>());
                break;
            case "finish" when Racer(words, 1) is PlayerRace racer:
                _finishLine.gameObject.SendMessage("OnTriggerEnter", racer.GetComponent<Collider>());
                break;
            case "pickup" when words.Length == 1:
                UnityEngine.Object.FindObjectOfType<ItemEngineer>()?.gameObject.SendMessage("OnTriggerEnter", LocalCar.GetComponent<Collider>());
                break;
            case "speed" when words.Length == 2 && float.TryParse(words[1], out float speed):
                LocalCar._rigidbody.velocity = new Vector3(speed, 0, 0);
                break;
            case "attacked" when words.Length == 1:
                LocalCar.photonView.RPC("ReceiveAttack", RpcTarget.Others);
                break;
            default:
                return Usage;
        }
        for (int i = 0; i < frames; i++)
            Engine.Step(FrameTime);
        return Status();
    }

    static BuddyController LocalCar => SingletonCO<GameDatas>.Instance.LocalPlayer;

    // The car of the actor that the command names, by default the local one.
    static PlayerRace Racer(string[] words, int index)
    {
        int actor = PhotonNetwork.LocalPlayer.ActorNumber;
        if (words.Length > index + 1 || (words.Length == index + 1 && !int.TryParse(words[index], out actor)))
            return null;
        return SingletonCO<RaceHandler>.Instance.playersSorted.FirstOrDefault(p => p.ActorNumber == actor);
    }

    bool TriggerRange(string text, out int first, out int last)
    {
        string[] bounds = text.Split('-');
        last = 0;
        return int.TryParse(bounds[0], out first) && int.TryParse(bounds[bounds.Length - 1], out last)
            && bounds.Length <= 2 && first >= 1 && first <= last && last <= _triggers.Count;
    }

    public string Status()
    {
        var players = SingletonCO<RaceHandler>.Instance.playersSorted.OrderBy(p => p.ActorNumber)
            .Select(p => $"#{p.ActorNumber} {(p.IsLocal ? "you" : p.Nickname)} lap {p.CompleteLapsNumber} trigger {p.TriggerNumber} pos {p.RacePosition}");
        var problems = SingletonCO<ReparatorPanel>.Instance.SubPanelProblems
            .Select(p => $"{p.name} {p.levelProblem}{(p.gameObject.activeSelf ? "*" : "")}");
        string mash = Mash.gameObject.activeSelf ? $"{Button(LeftMash)} {Button(RightMash)} gauge {MashJauge.fillAmount:0.00}" : "closed";
        ItemEngineer item = UnityEngine.Object.FindObjectOfType<ItemEngineer>();
        return $"{SingletonCO<GameDatas>.Instance.GamePhase} | bolts {Bolts.text} keys {Keys.text} | item {(item ? item.name : "none")} | {string.Join(", ", players)}"
            + $" | attack {(SingletonCO<AttackPanel>.Instance._isOpen ? "open" : "closed")} cooldown {Cooldown.fillAmount:0.00}"
            + $" | problems {string.Join(", ", problems)} | mash {mash} | speed level {Jauge.LevelSpeed} needle {Needle.localRotation.eulerAngles.z:0}";
    }

    // The enlarged button, the one awaited, shows in brackets.
    static string Button(Image image) => image.transform.localScale.x > 1 ? $"[{image.sprite.name}]" : image.sprite.name;
}
