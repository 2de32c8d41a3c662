/*
 * Holds the player's gold, diamonds and material counts in one lazily created instance. Every
 * setter stores the value and then sends PLAYERDATACHANGE with no arguments, so listeners read the
 * new values back through the getters. A material id never set counts as zero.
 */
using System.Collections.Generic;

// The player's gold, diamonds and materials. Each change sends PLAYERDATACHANGE.
public class PlayerDataManager
{
    static PlayerDataManager s_instance;
    int m_goldMoney;
    int m_diamond;
    Dictionary<int, int> m_maters = new Dictionary<int, int>();

    public static PlayerDataManager GetInstance() { return s_instance ??= new PlayerDataManager(); }

    public int GoldMoney
    {
        get { return m_goldMoney; }
        // Sent even when the new value equals the old one.
        set { m_goldMoney = value; vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE); }
    }

    public int Diamond
    {
        get { return m_diamond; }
        set { m_diamond = value; vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE); }
    }

    public int GetMaterCount(int id)
    {
        int count;
        m_maters.TryGetValue(id, out count);
        return count;
    }

    public void SetMaterCount(int id, int count)
    {
        m_maters[id] = count;
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
    }
}
