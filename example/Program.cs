// The host: does the engine's part for the weapon-part screen. It builds the object tree that the
// screen's prefab holds, activates it, delivers each typed button path as a click, runs frames and
// prints what is on screen.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Paths below the screen root, each entry getting one component of its list's type. Shared
    /// prefixes name one object, so part/grid/partItem gets a Button and the children Text,
    /// iconImage, UpIdentify and selectImage.
    /// </summary>
    static readonly string[] s_texts = new string[] {
        "partInfo/level/curText", "partInfo/level/nextText", "partInfo/fire/curText", "partInfo/fire/nextText",
        "partInfo/damage/curText", "partInfo/damage/nextText", "partInfo/accuracy/curText", "partInfo/accuracy/nextText",
        "partInfo/buttonGrid/upgradeButton/gold/costGoldNumber", "partInfo/buttonGrid/diamondUpgrade/numText",
        "partInfo/localize/Text_4", "partInfo/nameText", "partInfo/levelText", "name/typeNameText", "name/weaponNameText",
        "part/grid/partItem/Text", "partInfo/grid/materItem/numText" };
    static readonly string[] s_images = new string[] { "partInfo/particon", "part/grid/partItem/iconImage", "partInfo/grid/materItem/icon" };
    static readonly string[] s_buttons = new string[] {
        "partInfo/buttonGrid/upgradeButton", "partInfo/buttonGrid/diamondUpgrade", "onceButton", "allButton", "part/grid/partItem" };
    static readonly string[] s_objects = new string[] {
        "partInfo/arrow", "partInfo/max", "partInfo/noMaters", "partInfo/needMaters", "part/grid/partItem/UpIdentify",
        "start/star1", "start/star2", "start/star3", "start/star4", "start/star5" };

    // The screen as its prefab holds it, not yet active.
    public static GameObject BuildScreen()
    {
        // Made inactive first: AddComponent on an inactive tree runs no Awake or OnEnable.
        // WeaponPartUI therefore starts only when the caller activates the screen, after every
        // child exists and UpgradeEffectPrefab is set.
        GameObject screen = new GameObject("WeaponPartUI");
        screen.SetActive(false);
        foreach (string path in s_texts) Node(screen, path).AddComponent<Text>();
        foreach (string path in s_images) Node(screen, path).AddComponent<Image>();
        foreach (string path in s_buttons) Node(screen, path).AddComponent<Button>();
        foreach (string path in s_objects) Node(screen, path);
        Node(screen, "part/grid/partItem/selectImage").SetActive(false);
        Node(screen, "part/grid").AddComponent<GridLayoutGroup>();
        // Left inactive like materItem below, so Print and GetComponentsInChildren skip it and
        // Click refuses it.
        Node(screen, "part/grid/partItem").SetActive(false);
        Node(screen, "partInfo/grid").AddComponent<HorizontalLayoutGroup>();
        Node(screen, "partInfo/grid/materItem").AddComponent<EquipMaterItem>().gameObject.SetActive(false);
        screen.AddComponent<AudioSource>();

        // A root of its own, not a child of the screen, and inactive, so Print leaves it out.
        GameObject effect = new GameObject("UpgradeEffect");
        effect.SetActive(false);
        effect.AddComponent<ParticleSystem>();
        screen.AddComponent<WeaponPartUI>().UpgradeEffectPrefab = effect;
        return screen;
    }

    // Finds or makes each object along the path.
    static GameObject Node(GameObject screen, string path)
    {
        // Each name reuses the first child of that name or makes a new one. Overlapping paths such
        // as partInfo/level/curText and partInfo/level/nextText therefore share partInfo and
        // level.
        Transform t = screen.transform;
        foreach (string name in path.Split('/'))
        {
            Transform child = t.Find(name);
            if (child == null)
            {
                child = new GameObject(name).transform;
                child.SetParent(t);
            }
            t = child;
        }
        return t.gameObject;
    }

    // Clicks the button at that path under the screen when it is active and interactable.
    public static void Click(GameObject screen, string path)
    {
        Transform t = screen.transform.Find(path);
        Button button = t == null ? null : t.GetComponent<Button>();
        // Only a Button that is found, active in the hierarchy and interactable is clicked. A
        // hidden one, such as the upgrade button at max level, prints a line instead.
        if (button != null && button.gameObject.activeInHierarchy && button.interactable)
            button.onClick.Invoke();
        else
            Console.WriteLine("no button to click at " + path);
    }

    public static void RunFrames(float seconds)
    {
        // Steps of 0.05 s, with the 0.001 margin absorbing float drift. RunFrames(1) runs 20
        // frames, RunFrames(0.45f) runs 9 and RunFrames(0.1f) runs 2.
        for (float time = 0; time < seconds - 0.001f; time += 0.05f)
            Time.Frame(0.05f);
    }

    // Every active object tree, one object a line, with the text of each Text.
    public static void Print()
    {
        // Roots lists every parentless object ever made, including dialogs and the effect prefab;
        // only those active themselves are printed.
        foreach (GameObject root in GameObject.Roots())
            if (root.activeSelf) Print(root.transform, "");
    }

    static void Print(Transform t, string indent)
    {
        Text text = t.GetComponent<Text>();
        Console.WriteLine(indent + t.name + (text == null ? "" : ": " + text.text));
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf) Print(t.GetChild(i), indent + "  ");
    }

    // Arguments like gold=300 diamond=20 2001=3 2002=1: the player's gold, diamonds and materials.
    static void Main(string[] args)
    {
        PlayerDataManager player = PlayerDataManager.GetInstance();
        foreach (string arg in args)
        {
            // An argument without '=' or with a non-integer value throws and ends the run. Any key
            // other than gold or diamond is parsed as a material id.
            string[] pair = arg.Split('=');
            int value = int.Parse(pair[1]);
            if (pair[0] == "gold") player.GoldMoney = value;
            else if (pair[0] == "diamond") player.Diamond = value;
            else player.SetMaterCount(int.Parse(pair[0]), value);
        }
        // The player data is already in place when the screen first gets OnEnable.
        GameObject screen = BuildScreen();
        screen.SetActive(true);
        // A second of frames lets Update-driven work due soon after opening, such as TimerUtil
        // callbacks, run before the first print.
        RunFrames(1);
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // close and open toggle the screen, firing its OnDisable or OnEnable; any other line
            // is taken as a button path.
            if (line == "close" || line == "open") screen.SetActive(line == "open");
            else Click(screen, line);
            RunFrames(1);
            Print();
        }
    }
}
