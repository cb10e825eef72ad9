// The example's scene, built as a Unity scene would hold the objects that the scripts in src/ expect,
// and the typed commands turned into mouse input and button presses on it (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Holds every object the scripts need and keeps typed references to them, so Do and the console
/// host reach a component without searching the scene.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Layer of the units' GameObjects; the commander's mask is 1 &lt;&lt; 8 = 256, one bit for
    /// this layer.
    /// </summary>
    public const int UnitsLayer = 8;
    /// <summary>
    /// Keyed by GameObject name; an unknown name in a toggle command throws KeyNotFoundException,
    /// which Do logs.
    /// </summary>
    public Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
    public UIManager ui;
    public Economy economy;
    public InfoWindow info;
    public List<TowrdInShop> goods = new List<TowrdInShop>();
    public List<unit> units = new List<unit>();
    public UnitCommnder commander;
    public FrameAnimator animator;
    public NextScene next;

    public GameScene()
    {
        // Single mode destroys every GameObject of an earlier GameScene, so Camera.main finds only
        // this scene's camera.
        SceneManager.LoadScene(0, LoadSceneMode.Single);
        // With orthographic size 5, a pixel is 10 / 600 world units, and screen (400, 300) is the
        // world origin.
        Screen.width = 800;
        Screen.height = 600;
        Mouse.current = new Mouse();
        Add<Camera>("Main Camera");

        var panel = Add<Image>("OtherPanel", active: false).gameObject;
        // Stays inactive, so its Awake waits until the window is first shown.
        info = Add<InfoWindow>("InfoWindow", w =>
        {
            w.ChooseWpBtn = Add<Image>("ChooseWpBtn", active: false).gameObject;
            w.NAME = Add<Text>("NAME");
            w.STR = Add<Text>("STR");
            w.AGI = Add<Text>("AGI");
            w.INT = Add<Text>("INT");
            w.STR_br = Add<Slider>("STR_br");
            w.AGI_br = Add<Slider>("AGI_br");
            w.INT_br = Add<Slider>("INT_br");
            w.hnd1 = Add<Image>("hnd1");
            w.hnd2 = Add<Image>("hnd2");
        }, false);
        ui = Add<UIManager>("UIManager", m =>
        {
            m.CopperCoinsText = Add<Text>("CopperCoinsText");
            m.FoodText = Add<Text>("FoodText");
            m.InfoWindow = info.gameObject;
            m.OtherCtive = panel;
            m.infoWindow = info;
        });
        economy = Add<Economy>("Economy");

        var shop = Add<Image>("Shop", active: false).gameObject;
        int[] costs = { 5, 10, 20 };
        // Add runs the lambda before the loop moves on, so each good captures its own i: good 0
        // costs 5 and good 2 costs 20.
        for (int i = 0; i < costs.Length; i++)
            goods.Add(Add<TowrdInShop>("Good" + i, g =>
            {
                g.ID_WP = i;
                g.COST = costs[i];
                g.viewWp = Add<Image>("viewWp" + i);
                g.descp = Add<Text>("descp" + i);
                g.onBtn = Add<Text>("onBtn" + i);
                g.Window = shop;
            }));

        // Name, world x and y, then Str, Agi and Int; on screen the three stand at (220, 300),
        // (400, 300) and (580, 420).
        var stats = new[] { ("Воин", -3f, 0f, 7, 3, 1), ("Лучник", 0f, 0f, 3, 7, 2), ("Маг", 3f, 2f, 2, 3, 8) };
        foreach (var (name, x, y, str, agi, inT) in stats)
            Add<MovementUnit>(name, m =>
            {
                var go = m.gameObject;
                go.layer = UnitsLayer;
                m.transform.position = new Vector3(x, y, 0);
                // GetComponent would always return the first Animator, so both are kept in fields.
                m.animatorFeet = go.AddComponent<Animator>();
                m.animatorHnds = go.AddComponent<Animator>();
                m.Choose = go.AddComponent<SpriteRenderer>();
                // Its enabled flag is what is read as selected.
                m.Choose.enabled = false;
                go.AddComponent<CircleCollider2D>();
                // All components exist before Add activates the object, so the scripts' Awake
                // finds them.
                var u = go.AddComponent<unit>();
                (u.Name, u.Str, u.Agi, u.Int) = (name, str, agi, inT);
                units.Add(u);
            });
        commander = Add<UnitCommnder>("UnitCommnder", c => c.unitsLayer = 1 << UnitsLayer);

        animator = Add<FrameAnimator>("Flag", f =>
        {
            f.gameObject.AddComponent<SpriteRenderer>();
            // Per StateAnim value: 10 FPS and two sprites named like Idle0 and Idle1.
            var animas = Enum.GetValues<StateAnim>().Select(s => new FrameAnima
            {
                stateAnim = s,
                FPS = 10,
                sprites = Enumerable.Range(0, 2).Select(n => new Sprite { name = $"{s}{n}" }).ToArray()
            }).ToList();
            // Sets the private list by reflection; a renamed field makes GetField give null and
            // SetValue throw.
            typeof(FrameAnimator).GetField("_animas", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(f, animas);
        });
        next = Add<NextScene>("NextScene");
    }

    // Inactive until its fields are set, so that Awake sees them, as when a scene loads.
    T Add<T>(string name, Action<T> set = null, bool active = true) where T : Component, new()
    {
        var go = new GameObject(name);
        go.SetActive(false);
        objects[name] = go;
        var c = go.AddComponent<T>();
        set?.Invoke(c);
        // For active false nothing changes here, so no Awake runs until the object is first
        // activated.
        go.SetActive(active);
        return c;
    }

    // Runs one typed command and at least one frame; false for an unknown command.
    public bool Do(string line)
    {
        // An empty line leaves no words; words[0] then throws, is logged, and a frame still runs.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int N(int i) => int.Parse(words[i]);
        var mouse = Mouse.current;
        try
        {
            switch (words[0])
            {
                case "down": case "move": case "up":
                    mouse.position.value = new Vector2(N(1), N(2));
                    // The frame at the end turns the held or released left button into a press or
                    // release edge.
                    mouse.leftButton.isPressed = words[0] != "up";
                    break;
                case "right":
                    mouse.position.value = new Vector2(N(1), N(2));
                    // Held for one frame only, so the press edge shows in that frame and the
                    // release in the next.
                    mouse.rightButton.isPressed = true;
                    Engine.Frame();
                    mouse.rightButton.isPressed = false;
                    break;
                case "wait":
                    // Rounded seconds over deltaTime gives n frames: n − 1 here and the last one
                    // below, so wait 1 runs 50 frames and wait 0.1 runs 5.
                    for (var i = MathF.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Time.deltaTime); i > 1; i--) Engine.Frame();
                    break;
                case "info": ui.openInfoWindow(); break;
                case "hand": info.ChooseWpForHndNumber(N(1)); break;
                case "toggle": next.setGm(objects[words[1]]); break;
                case "buy": goods[N(1)].BuyOrChoose(); break;
                case "sell": economy.SellPsheno(N(1)); break;
                case "attack":
                    var type = Enum.Parse<TypeWPAnim>(words[1]);
                    foreach (var m in commander.selectedUnits) m.AttackAnim(type);
                    break;
                case "state": animator.SetState(Enum.Parse<StateAnim>(words[1])); break;
                case "scene": next.nextSceneId(N(1)); break;
                // Unknown words return before the frame runs.
                default: return false;
            }
        }
        catch (Exception e)
        {
            // A failing known command is logged, still gets its frame, and is not reported as
            // unknown.
            Debug.LogError(e);
        }
        Engine.Frame();
        return true;
    }
}
