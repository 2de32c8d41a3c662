/*
 * Keeps the part levels of the current weapon in memory and derives each part's wpn_parts row id
 * from them. CurWeaponID is 1000 + (m_currentWeaponType + 1) * 100 + m_currentUiWeapon + 1, so
 * type 0 and ui weapon 0 give 1101, and Barrel (1) at level 1 gives row 1101 * 1000 + 100 + 1 =
 * 1101101. A part is at max when no row exists for the next level's id. Upgrades spend gold,
 * materials or diamonds through PlayerDataManager and then store the new level. m_curPartData and
 * m_nextPartData follow a level change only when ChosePartByWeapon runs again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The current weapon's seven parts: their levels, kept in memory, and the upgrade rules.
public class WeaponDataManager
{
    public static WeaponDataManager instance = new WeaponDataManager();

    // In the order of the screen's partNames.
    public enum EN_WEAPONPART { Barrel = 1, Magazine, Body, Stock, Scope, Trigger, Grip }

    public struct ST_WEAPONPART
    {
        public int m_level;
        public int m_combat;
        public int m_attack;
        public int m_needGold;
        public int m_needDiamond;
        public int m_reqestCount;
        // Each entry is one material's id and count, needed to reach the next level.
        public List<KeyValuePair<int, int>> m_requestMaters;
    }

    const int PARTSNUM = 7;

    public EN_WEAPONPART CurPartIndex = EN_WEAPONPART.Barrel;
    public int m_currentWeaponType;
    public int m_currentUiWeapon;
    public ST_WEAPONPART m_curPartData;
    public ST_WEAPONPART m_nextPartData;

    // Levels by weaponID * 1000 + part * 100; a part not in it is at level 1.
    Dictionary<int, int> m_partLevels = new Dictionary<int, int>();

    int CurWeaponID { get { return 1000 + (m_currentWeaponType + 1) * 100 + m_currentUiWeapon + 1; } }

    public void ChoosePart(EN_WEAPONPART part) { CurPartIndex = part; }

    public void ChosePartByWeapon(int part)
    {
        ChoosePart((EN_WEAPONPART)part);
        int id = GetPartTrueID(part);
        m_curPartData = ReadPart(id);
        // At max the next data is a default struct: zero values and a null m_requestMaters.
        m_nextPartData = HasRow(id + 1) ? ReadPart(id + 1) : new ST_WEAPONPART();
    }

    int PartRowID(int weaponID, int part)
    {
        int level;
        int key = weaponID * 1000 + part * 100;
        // Weapon 1101 and part 3 give key 1101300; with no stored level the row is 1101301.
        return key + (m_partLevels.TryGetValue(key, out level) ? level : 1);
    }

    public int GetPartTrueID(int part) { return PartRowID(CurWeaponID, part); }

    static bool HasRow(int id) { return wpn_parts.Instance().getById(id.ToString(), "id") != null; }

    public bool IsWeaponPartMax(int part) { return !HasRow(GetPartTrueID(part) + 1); }

    public bool IsWeaponPartAllMax()
    {
        for (int part = 1; part <= PARTSNUM; part++)
            if (!IsWeaponPartMax(part)) return false;
        return true;
    }

    public Sprite GetPartIcon(int part) { return Resources.Load<Sprite>("Icon/part" + part); }

    // Not at max, with enough gold and materials for the next level.
    public bool IsPartUp(int weaponID, int part)
    {
        int id = PartRowID(weaponID, part);
        ST_WEAPONPART data = ReadPart(id);
        return HasRow(id + 1) && PlayerDataManager.GetInstance().GoldMoney >= data.m_needGold && HasMaters(data);
    }

    public bool IsShowQuickUpgrade() { return m_curPartData.m_needDiamond > 0; }

    public bool CheckMater() { return HasMaters(m_curPartData); }

    static bool HasMaters(ST_WEAPONPART data)
    {
        // A part that needs no material passes.
        foreach (KeyValuePair<int, int> mater in data.m_requestMaters)
            if (PlayerDataManager.GetInstance().GetMaterCount(mater.Key) < mater.Value) return false;
        return true;
    }

    public bool WeaponPartUpgrade(int part)
    {
        ST_WEAPONPART data = ReadPart(GetPartTrueID(part));
        PlayerDataManager player = PlayerDataManager.GetInstance();
        // Only gold is checked here. Material counts are lowered by the needed amounts whatever is
        // owned, so enough materials and a level below max are preconditions left to the caller.
        if (player.GoldMoney < data.m_needGold) return false;
        // Each setter sends PLAYERDATACHANGE: one send for gold, one for each material and one
        // from SetLevel. Listeners on the earlier sends still see the old level.
        player.GoldMoney -= data.m_needGold;
        foreach (KeyValuePair<int, int> mater in data.m_requestMaters)
            player.SetMaterCount(mater.Key, player.GetMaterCount(mater.Key) - mater.Value);
        // The new level comes from the row's level column plus one, not from m_partLevels.
        SetLevel(part, data.m_level + 1);
        return true;
    }

    public bool QuickPartUpgrade(int part)
    {
        ST_WEAPONPART data = ReadPart(GetPartTrueID(part));
        PlayerDataManager player = PlayerDataManager.GetInstance();
        // Checks max and diamonds only; no material is needed or taken.
        if (IsWeaponPartMax(part) || player.Diamond < data.m_needDiamond) return false;
        player.Diamond -= data.m_needDiamond;
        SetLevel(part, data.m_level + 1);
        return true;
    }

    // Raises the part to its top level, as a paid once-max does.
    public void PartUpgradeMax(int part)
    {
        int id = GetPartTrueID(part);
        while (HasRow(id + 1)) id++;
        SetLevel(part, id % 100);
    }

    /// <summary>
    /// Raises all seven parts of the current weapon, each sending its own PLAYERDATACHANGE.
    /// </summary>
    public void OnceUpgradeAllMax()
    {
        for (int part = 1; part <= PARTSNUM; part++)
            PartUpgradeMax(part);
    }

    // A part's level is player data too, so its change is sent as PLAYERDATACHANGE.
    void SetLevel(int part, int level)
    {
        // The same key that PartRowID reads, so the next lookup of this part lands on the new
        // level's row.
        m_partLevels[CurWeaponID * 1000 + part * 100] = level;
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
    }

    /// <summary>
    /// The id must have a row. getIntById on a missing id parses null and throws, which is why
    /// ChosePartByWeapon checks HasRow before reading the next level.
    /// </summary>
    static ST_WEAPONPART ReadPart(int id)
    {
        wpn_parts table = wpn_parts.Instance();
        string key = id.ToString();
        ST_WEAPONPART data = new ST_WEAPONPART();
        data.m_level = table.getIntById(key, "level");
        data.m_combat = table.getIntById(key, "combat");
        data.m_attack = table.getIntById(key, "attack");
        data.m_needGold = table.getIntById(key, "gold");
        data.m_needDiamond = table.getIntById(key, "diamond");
        data.m_requestMaters = new List<KeyValuePair<int, int>>();
        // Like 2001:1|2002:1; empty when no material is needed.
        foreach (string mater in table.getById(key, "maters").Split('|', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] pair = mater.Split(':');
            data.m_requestMaters.Add(new KeyValuePair<int, int>(int.Parse(pair[0]), int.Parse(pair[1])));
        }
        data.m_reqestCount = data.m_requestMaters.Count;
        return data;
    }
}
