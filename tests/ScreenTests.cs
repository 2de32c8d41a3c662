/*
 * xUnit tests that drive the weapon-part screen through Program's tree and clicks, then check
 * texts, visibility, player data and statistics. Each test builds a fresh screen and replaces
 * WeaponDataManager.instance so all part levels start at 1. It sets the shared player to 300 gold,
 * 20 diamonds and materials 2001=3 and 2002=1, then opens the screen. Dispose runs a second of
 * frames, closes the screen and sets payments back to unpaid. UDActMgr totals survive from test to
 * test, so statistics are measured against m_countBefore.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The managers are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test opens the screen as the example builds it, with the example's player data.
public class ScreenTests : IDisposable
{
    const string Upgrade = "partInfo/buttonGrid/upgradeButton";
    const string DiamondUpgrade = "partInfo/buttonGrid/diamondUpgrade";
    /// <summary>
    /// Console output is redirected here, so Debug.Log lines such as play and toast messages can be
    /// asserted.
    /// </summary>
    readonly StringWriter m_output = new StringWriter();
    readonly GameObject m_screen = Program.BuildScreen();
    readonly PlayerDataManager m_player = PlayerDataManager.GetInstance();
    /// <summary>
    /// Read in a field initializer, which runs before the constructor body and so before any data
    /// is set or click made.
    /// </summary>
    readonly int m_countBefore = Count();

    public ScreenTests()
    {
        // Redirected before the screen opens, so output from opening is captured too.
        Console.SetOut(m_output);
        // A new instance resets part levels and the chosen part to Barrel; the player singleton is
        // only overwritten for the values set below.
        WeaponDataManager.instance = new WeaponDataManager();
        m_player.GoldMoney = 300;
        m_player.Diamond = 20;
        m_player.SetMaterCount(2001, 3);
        m_player.SetMaterCount(2002, 1);
        m_screen.SetActive(true);
    }

    // Lets the screen's half-second timer fire before the next test opens its own.
    public void Dispose()
    {
        Program.RunFrames(1);
        m_screen.SetActive(false);
        // Payment state is static, so a paid test would otherwise leave later tests paid.
        PayService.AnswerPaidForTest(false);
    }

    static int Count() { return UDActMgr.Instance.m_totals.GetValueOrDefault(EN_CDTYPE.UpgradeWeaponPart); }
    int Counted() { return Count() - m_countBefore; }
    string Text(string path) { return m_screen.transform.Find(path).GetComponent<Text>().text; }
    bool Shown(string path) { return m_screen.transform.Find(path).gameObject.activeInHierarchy; }
    void Click(string path) { Program.Click(m_screen, path); }
    static bool Max(int part) { return WeaponDataManager.instance.IsWeaponPartMax(part); }
    /// <summary>
    /// Includes partInfo/grid itself and only active children, so the inactive materItem template
    /// is left out. One text is returned per shown material, in child order.
    /// </summary>
    string[] MaterTexts() { return m_screen.transform.Find("partInfo/grid").GetComponentsInChildren<Text>().Select(t => t.text).ToArray(); }

    [Fact]
    public void OpeningShowsTheWeapon_ClosingAndReopeningStartsOnBarrel()
    {
        // The lambda stores the step it is sent. It is unregistered below because the event
        // dictionary is static and outlives the test.
        int guide = 0;
        vp_GlobalCallback<int> onGuide = step => guide = step;
        vp_GlobalEvent<int>.Register("GUIDE_START", onGuide);
        // Nine frames (0.45 s) bring no GUIDE_START, and two more (to 0.55 s) bring it with step
        // 50, so it is sent between those times after opening.
        Program.RunFrames(0.45f);
        Assert.Equal(0, guide);
        Program.RunFrames(0.1f);
        vp_GlobalEvent<int>.Unregister("GUIDE_START", onGuide);
        Assert.Equal(50, guide);

        // The part items are named 1 to 7 under part/grid, with names in EN_WEAPONPART order.
        Assert.Equal(new[] { "枪管", "弹夹", "枪身", "枪托", "光学瞄准镜", "扳机", "握把" }, Enumerable.Range(1, 7).Select(i => Text("part/grid/" + i + "/Text")));
        Assert.Equal("疾风", Text("name/typeNameText"));
        Assert.Equal("突击步枪", Text("name/weaponNameText"));
        // Counts start's own Transform plus its active children, so three of the five stars are
        // shown.
        Assert.Equal(1 + 3, m_screen.transform.Find("start").GetComponentsInChildren<Transform>().Length);
        // With 300 gold and the materials given, Barrel can be upgraded and Grip cannot.
        Assert.True(Shown("part/grid/1/UpIdentify"));
        Assert.False(Shown("part/grid/7/UpIdentify"));
        Assert.True(Shown("part/grid/1/selectImage"));
        Assert.Equal("枪管", Text("partInfo/nameText"));

        Click("part/grid/3");
        Click(Upgrade);
        Assert.True(Shown("UpgradeEffect"));
        // After closing, a gold change leaves the cost text as it was, so the closed screen does
        // not refresh on PLAYERDATACHANGE.
        m_screen.SetActive(false);
        string cost = Text("partInfo/buttonGrid/upgradeButton/gold/costGoldNumber");
        m_player.GoldMoney = 0;
        Assert.Equal(cost, Text("partInfo/buttonGrid/upgradeButton/gold/costGoldNumber"));

        // Reopening selects Barrel again and hides the effect, whichever part was chosen before.
        m_screen.SetActive(true);
        Assert.Equal("枪管", Text("partInfo/nameText"));
        Assert.True(Shown("part/grid/1/selectImage"));
        Assert.False(Shown("part/grid/3/selectImage"));
        Assert.False(Shown("UpgradeEffect"));
    }

    [Fact]
    public void PickingAPartShowsItsValues()
    {
        Assert.Equal("5.0%", Text("partInfo/accuracy/curText"));
        Assert.Equal("10.0%", Text("partInfo/accuracy/nextText"));
        Assert.Equal(new[] { "3/1" }, MaterTexts());

        Click("part/grid/2");
        // The click's sound shows up through the AudioSource log line.
        Assert.Contains("play UI_button", m_output.ToString());
        Assert.Equal(new[] { "弹夹", "等级.1", "弹夹容量:", "100", "120", "10", "12", "30", "35", "10", "<color=#ffffff>150</color>" },
            new[] { "partInfo/nameText", "partInfo/levelText", "partInfo/localize/Text_4", "partInfo/fire/curText", "partInfo/fire/nextText",
                "partInfo/damage/curText", "partInfo/damage/nextText", "partInfo/accuracy/curText", "partInfo/accuracy/nextText",
                "partInfo/buttonGrid/diamondUpgrade/numText", "partInfo/buttonGrid/upgradeButton/gold/costGoldNumber" }.Select(Text));
        Assert.Equal(new[] { "3/1", "1/1" }, MaterTexts());
        // 100 gold is below the 150 cost, so the cost turns from white to red.
        m_player.GoldMoney = 100;
        Assert.Equal("<color=#ff0000>150</color>", Text("partInfo/buttonGrid/upgradeButton/gold/costGoldNumber"));

        Click("part/grid/3");
        Assert.Equal("2.0%", Text("partInfo/accuracy/curText"));
        Assert.True(Shown("partInfo/noMaters"));
        Assert.False(Shown(DiamondUpgrade));

        // Maxed directly through the data manager; choosing the part then shows the max state.
        WeaponDataManager.instance.PartUpgradeMax(4);
        Click("part/grid/4");
        Assert.True(Shown("partInfo/max"));
        Assert.False(Shown("partInfo/level/nextText") || Shown(Upgrade) || Shown("onceButton"));
    }

    [Fact]
    public void UpgradingWithGoldTakesGoldAndMaterials()
    {
        // Level 1 to 2 costs 100 gold and one 2001, so 300 becomes 200 and 3 becomes 2, counted
        // once.
        Click(Upgrade);
        Assert.Equal("等级.2", Text("partInfo/levelText"));
        Assert.Equal(200, m_player.GoldMoney);
        Assert.Equal(2, m_player.GetMaterCount(2001));
        Assert.Equal(1, Counted());
        Assert.Contains("play UI_levelup_wpn", m_output.ToString());
        Assert.True(Shown("UpgradeEffect"));

        // 199 gold is below the level-2 cost, so only a toast appears and nothing changes.
        m_player.GoldMoney = 199;
        Click(Upgrade);
        Assert.Contains("toast 金币不足", m_output.ToString());
        Assert.Equal("等级.2", Text("partInfo/levelText"));
        Assert.Equal(199, m_player.GoldMoney);

        // Grip lacks materials, which brings up the dialog instead of an upgrade.
        Click("part/grid/7");
        Click(Upgrade);
        Assert.Contains(GameObject.Roots(), go => go.name == "e_CustomDialog" && go.activeSelf && go.GetComponent<Text>().text == "升级材料不足，请前往关卡领取！");
        Assert.Equal("等级.1", Text("partInfo/levelText"));

        // At max the button is hidden; were it clicked, nothing would happen.
        WeaponDataManager.instance.PartUpgradeMax(7);
        // Invokes onClick directly, past Program.Click's visibility check. Level 3 is Grip's top,
        // and gold and the count stay as they were.
        m_screen.transform.Find(Upgrade).GetComponent<Button>().onClick.Invoke();
        Assert.Equal("等级.3", Text("partInfo/levelText"));
        Assert.Equal(199, m_player.GoldMoney);
        Assert.Equal(1, Counted());
    }

    [Fact]
    public void UpgradingWithDiamondsTakesDiamonds()
    {
        // 20 diamonds become 10 for one level. The second click fails because the level-2 diamond
        // cost is above 10.
        Click(DiamondUpgrade);
        Assert.Equal("等级.2", Text("partInfo/levelText"));
        Assert.Equal(10, m_player.Diamond);
        Assert.Equal(1, Counted());

        Click(DiamondUpgrade);
        Assert.Contains("toast 钻石不足", m_output.ToString());
        Assert.Equal("等级.2", Text("partInfo/levelText"));
        Assert.Equal(10, m_player.Diamond);
    }

    [Fact]
    public void UnpaidPurchasesChangeNothing_NorCountALaterMax()
    {
        // Unpaid purchases leave levels, the allButton and the count as they were.
        Click("part/grid/3");
        Click("onceButton");
        Click("allButton");
        Assert.False(Max(3) || WeaponDataManager.instance.IsWeaponPartAllMax());
        Assert.True(Shown("allButton"));
        Assert.Equal(0, Counted());

        // Two gold upgrades take part 3 to its top; each counts as one, not as a paid max.
        Click(Upgrade);
        Click(Upgrade);
        Assert.True(Max(3));
        Assert.Equal(2, Counted());
    }

    [Fact]
    public void PaidOnceMaxMaxesTheChosenPartOnly()
    {
        PayService.AnswerPaidForTest(true);
        Click("part/grid/2");
        Click("onceButton");
        Assert.True(Max(2));
        Assert.False(Max(1));
        // A paid once-max counts 40.
        Assert.Equal(40, Counted());
        Assert.True(Shown("UpgradeEffect"));
    }

    [Fact]
    public void PaidAllMaxAfterReopeningMaxesAllPartsOnce()
    {
        // Closing and reopening before the purchase must not double the handling: 280 is 7 parts
        // times 40.
        m_screen.SetActive(false);
        m_screen.SetActive(true);
        PayService.AnswerPaidForTest(true);
        Click("allButton");
        Assert.True(WeaponDataManager.instance.IsWeaponPartAllMax());
        Assert.False(Shown("allButton"));
        Assert.Equal(280, Counted());
        Assert.True(Shown("UpgradeEffect"));
    }
}
