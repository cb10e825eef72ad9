using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test on a fresh scene of the example: what the player does, then the rules it rests on.
public class GameTests
{
    readonly GameScene scene = new GameScene();
    readonly StringWriter log = new StringWriter();

    /// <summary>
    /// Field initializers run first, so anything logged while the scene is built goes to the
    /// previous writer.
    /// </summary>
    public GameTests() => Console.SetError(log);

    MovementUnit Unit(int i) => scene.units[i].GetComponent<MovementUnit>();
    bool[] Selected() => scene.units.Select((u, i) => Unit(i).Choose.enabled).ToArray();

    /// <summary>
    /// Down and up each run a frame, so the press and release edges land in separate frames.
    /// </summary>
    void Click(int x, int y)
    {
        scene.Do($"down {x} {y}");
        scene.Do($"up {x} {y}");
    }

    void ClickUnit(int i)
    {
        // Unit 0 at world (-3, 0) maps to screen (220, 300).
        var p = Camera.main.WorldToScreenPoint(scene.units[i].transform.position);
        Click((int)p.x, (int)p.y);
    }

    [Fact]
    public void Hud_StartsAt15CoinsAnd5Food_AndShowsEveryChange()
    {
        Assert.Equal(("15", "5"), (scene.ui.CopperCoinsText.text, scene.ui.FoodText.text));
        scene.economy.Food = 7;
        Assert.Equal("7", scene.ui.FoodText.text);
    }

    [Fact]
    public void UseMoneyTakesCoins_SellPshenoAddsByIntegerDivision()
    {
        // 15 − 4 leaves 11, so selling 3 must add exactly 1 to reach 12.
        scene.economy.useMoney(4);
        Assert.True(scene.economy.SellPsheno(3));
        Assert.Equal("12", scene.ui.CopperCoinsText.text);
    }

    [Fact]
    public void SecondEconomyOrUIManager_DestroysItsOwnGameObject()
    {
        // Both new GameObjects are active, so Awake runs inside AddComponent; comparing equal to
        // null means each was destroyed.
        var economy = new GameObject("Economy2");
        economy.AddComponent<Economy>();
        var ui = new GameObject("UIManager2");
        ui.AddComponent<UIManager>();
        Assert.True(economy == null && ui == null);
        Assert.Same(scene.economy, Economy.Instance);
        Assert.Same(scene.ui, UIManager.Instance);
    }

    [Fact]
    public void WeaponDatabase_GivesShippedWeapon_NullAndErrorForUnknownId()
    {
        // Names come from the shipped asset file that MissingWeaponAsset moves away.
        Assert.Equal("Меч", DataWeaponDatas.Instance.GetItem(1).Name);
        Assert.Null(DataWeaponDatas.Instance.GetItem(42));
        Assert.Contains("Error: Item with ID 42 not found!", log.ToString());
    }

    [Fact]
    public void Databases_KeepFirstOfTwoItemsWithOneId()
    {
        // CreateInstance runs Awake and OnEnable at once; Items is replaced afterwards, so
        // RefreshDictionary is called to rebuild the lookup from the new list.
        var weapons = ScriptableObject.CreateInstance<DataWeaponDatas>();
        weapons.Items = new() { new WeaponData { ID = 5, Name = "first" }, new WeaponData { ID = 5, Name = "second" } };
        weapons.RefreshDictionary();
        Assert.Equal("first", weapons.GetItem(5).Name);
        var effects = ScriptableObject.CreateInstance<DataEffectors>();
        effects.Items = new() { new Effector { ID = 5, Title = "first" }, new Effector { ID = 5, Title = "second" } };
        effects.RefreshDictionary();
        Assert.Equal("first", effects.GetItem(5).Title);
    }

    [Fact]
    public void MissingWeaponAsset_LogsErrorAndGivesEmptyDatabase()
    {
        var file = Path.Combine(AppContext.BaseDirectory, "Resources/DataBase/DataWeaponDatas.json");
        // Destroying the cached instance makes the next Instance call load again, now without the
        // file; finally restores the file and drops the empty instance.
        UnityEngine.Object.Destroy(DataWeaponDatas.Instance);
        File.Move(file, file + ".away");
        try
        {
            Assert.Empty(DataWeaponDatas.Instance.ItemsDict);
            Assert.Contains("Error: Failed to load DataWeaponDatas", log.ToString());
        }
        finally
        {
            File.Move(file + ".away", file);
            UnityEngine.Object.Destroy(DataWeaponDatas.Instance);
        }
    }

    [Fact]
    public void EffectDatabase_GivesShippedEffector_NullForUnknownId()
    {
        Assert.Equal(UpperStt.AGI, DataEffectors.Instance.GetItem(1).upst);
        Assert.Null(DataEffectors.Instance.GetItem(42));
    }

    [Fact]
    public void ClickOnUnit_SelectsItAloneWithPanel_ClickOnGround_DeselectsAndHidesPanel()
    {
        // Clicking unit 1 after unit 0 leaves only unit 1 selected; (700, 100) is world (5,
        // -3.33), over no unit.
        ClickUnit(0);
        ClickUnit(1);
        Assert.Equal(new[] { false, true, false }, Selected());
        Assert.True(scene.ui.OtherCtive.activeSelf);
        Click(700, 100);
        Assert.Equal(new[] { false, false, false }, Selected());
        Assert.False(scene.ui.OtherCtive.activeSelf);
    }

    [Fact]
    public void DragBox_IsDrawn_AndSelectsTheUnitsInside()
    {
        // The box spans world x -3.67 to 0.5 and y ±0.83, holding units 0 and 1 but not unit 2 at
        // (3, 2).
        scene.Do("down 180 250");
        scene.Do("move 430 350");
        Assert.Equal(new Rect(180, 250, 250, 100), GUI.drawn[0]);
        scene.Do("up 430 350");
        Assert.Equal(new[] { true, true, false }, Selected());
    }

    [Fact]
    public void RightClick_MovesGroupKeepingOffsets_FacingTheWay_RunningUntilArrival()
    {
        foreach (var line in new[] { "down 180 250", "move 430 350", "up 430 350" }) scene.Do(line);
        // (220, 480) is world (-3, 3); from the group centre (-1.5, 0) the offsets ∓1.5 give
        // targets (-4.5, 3) and (-1.5, 3), both leftwards.
        scene.Do("right 220 480");
        scene.Do("wait 1");
        Assert.Equal(180, Unit(0).transform.rotation.eulerAngles.y);
        Assert.True(Unit(0).animatorFeet.GetBool("run") && Unit(1).animatorHnds.GetBool("run"));
        scene.Do("wait 3");
        Assert.Equal(new Vector3(-4.5f, 3, 0), Unit(0).transform.position);
        Assert.Equal(new Vector3(-1.5f, 3, 0), Unit(1).transform.position);
        Assert.False(Unit(0).animatorFeet.GetBool("run") || Unit(1).animatorHnds.GetBool("run"));
        Assert.Equal(180, Unit(0).transform.rotation.eulerAngles.y);
        // (700, 300) is world (5, 0), to the right of unit 1, so one frame after the click it
        // faces 0.
        scene.Do("right 700 300");
        Assert.Equal(0, Unit(1).transform.rotation.eulerAngles.y);
    }

    [Fact]
    public void RightClick_CentresTheGroupOnItsLiveUnits()
    {
        foreach (var line in new[] { "down 180 250", "move 430 350", "up 430 350" }) scene.Do(line);
        // With unit 1 destroyed the centre is unit 0 alone at (-3, 0), so its offset is zero and
        // it goes straight to (-3, 3).
        UnityEngine.Object.Destroy(scene.units[1].gameObject);
        scene.Do("right 220 480");
        scene.Do("wait 4");
        Assert.Equal(new Vector3(-3, 3, 0), Unit(0).transform.position);
    }

    [Fact]
    public void InfoWindow_DoesNothingWithNoUnit_ShowsPickedUnit_ForgetsOnClose()
    {
        scene.Do("info");
        Assert.False(scene.info.gameObject.activeSelf);
        // Weapon 3 in the second hand only; the first stays -1 and shows no sprite.
        scene.units[2].WpIDSecond = 3;
        ClickUnit(2);
        scene.Do("info");
        var w = scene.info;
        Assert.Equal(("Маг", " STR(2) ", " AGI(3) ", " INT(8) "), (w.NAME.text, w.STR.text, w.AGI.text, w.INT.text));
        Assert.Equal((2f, 3f, 8f), (w.STR_br.value, w.AGI_br.value, w.INT_br.value));
        Assert.Null(w.hnd1.sprite);
        Assert.Equal("hammer", w.hnd2.sprite.name);
        // Toggling hides the shown window; its info record's STR must then read -1.
        scene.Do("toggle InfoWindow");
        Assert.Equal(-1, w.info.STR);
    }

    [Fact]
    public void ChooseHand_RemembersItAndShowsChooseButton()
    {
        scene.Do("hand 2");
        Assert.Equal(2, Helper.HndChoosen);
        Assert.True(scene.info.ChooseWpBtn.activeSelf);
    }

    [Fact]
    public void Shop_BuysWhenAffordable_ThenPutsWeaponInPickedHand()
    {
        ClickUnit(0);
        // Good 2 costs 20 against 15 coins, so the buy fails and nothing changes.
        foreach (var line in new[] { "info", "hand 1", "toggle Shop", "buy 2" }) scene.Do(line);
        Assert.Equal(("Купить", "15"), (scene.goods[2].onBtn.text, scene.ui.CopperCoinsText.text));
        Assert.Equal("Кинжал\nЛёгкий и быстрый клинок\n\nЦена: 5", scene.goods[0].descp.text);
        // Buying good 0 takes 5; the second press on it picks the weapon for hand 1 and closes the
        // shop.
        scene.Do("buy 0");
        Assert.Equal(("Выбрать", "10"), (scene.goods[0].onBtn.text, scene.ui.CopperCoinsText.text));
        scene.Do("buy 0");
        Assert.Equal("Выбрано", scene.goods[0].onBtn.text);
        Assert.False(scene.objects["Shop"].activeSelf);
        scene.Do("info");
        Assert.Equal(("dagger", null), (scene.info.hnd1.sprite?.name, scene.info.hnd2.sprite));
    }

    [Fact]
    public void AttackAnim_SetsTheHandsParameterOfEachType()
    {
        ClickUnit(0);
        // Enum.Parse accepts the numeric string 7 as a value, so the last key set is H.
        foreach (var type in new[] { "SingleSwordR", "SingleSwordL", "DualSword", "Skear", "7" }) scene.Do("attack " + type);
        Assert.Equal(new[] { "TSSR", "TSSL", "TDS", "S", "H" }, Unit(0).animatorHnds.values.Keys);
    }

    [Fact]
    public void FrameAnimator_LoopsAtItsFps_SwitchesState_KeepsPlayingOnMissingState()
    {
        // At 10 FPS and 0.02 s frames each sprite holds 5 frames: Idle0 after five, Idle1 on the
        // sixth, Idle0 after five more.
        string Sprite() => scene.animator.SpriteRender.sprite.name;
        scene.Do("wait 0.1");
        Assert.Equal("Idle0", Sprite());
        Engine.Frame();
        Assert.Equal("Idle1", Sprite());
        scene.Do("wait 0.1");
        Assert.Equal("Idle0", Sprite());
        scene.Do("state Run");
        Assert.Equal("Run0", Sprite());
        scene.Do("state 9");
        scene.Do("wait 0.1");
        Assert.Equal("Run1", Sprite());
        Assert.Contains("Warning: Animation state 9 not found!", log.ToString());
    }

    [Fact]
    public void NextScene_LoadsByIndex_SetGmTogglesBothWays()
    {
        scene.Do("toggle Shop");
        Assert.True(scene.objects["Shop"].activeSelf);
        scene.Do("toggle Shop");
        Assert.False(scene.objects["Shop"].activeSelf);
        // Loading scene 2 destroys every object, so the economy compares equal to null.
        scene.Do("scene 2");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.True(scene.economy == null);
    }
}
