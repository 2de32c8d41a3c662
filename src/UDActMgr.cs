/*
 * Keeps one running total per EN_CDTYPE in a single shared instance. StatisticsData adds count to
 * the total, starting from zero for a type not yet seen, so calls with 1 and then 39 leave 40.
 */
using System.Collections.Generic;

public enum EN_CDTYPE { UpgradeWeaponPart }

// Statistics: a running total for each type.
public class UDActMgr
{
    public static readonly UDActMgr Instance = new UDActMgr();
    public readonly Dictionary<EN_CDTYPE, int> m_totals = new Dictionary<EN_CDTYPE, int>();

    public void StatisticsData(EN_CDTYPE type, int count)
    {
        int total;
        m_totals.TryGetValue(type, out total);
        m_totals[type] = total + count;
    }
}
