using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// Reads a table from Resources/Config/<name>.csv: a header row, then one row an id (first column).
public class ConfigTable
{
    Dictionary<string, Dictionary<string, string>> m_rows = new Dictionary<string, Dictionary<string, string>>();

    protected ConfigTable(string name)
    {
        string[] lines = Resources.Load<TextAsset>("Config/" + name).text.Replace("\r", "").Split('\n');
        string[] header = lines[0].Split(',');
        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Length == 0) continue;
            string[] cells = lines[i].Split(',');
            Dictionary<string, string> row = new Dictionary<string, string>();
            for (int j = 0; j < header.Length; j++)
                row[header[j]] = cells[j];
            m_rows[cells[0]] = row;
        }
    }

    // null when the table has no row with that id.
    public string getById(string id, string column)
    {
        Dictionary<string, string> row;
        return m_rows.TryGetValue(id, out row) ? row[column] : null;
    }

    public int getIntById(string id, string column) { return int.Parse(getById(id, column), CultureInfo.InvariantCulture); }
    public float getFloatById(string id, string column) { return float.Parse(getById(id, column), CultureInfo.InvariantCulture); }
}

// The weapons: names and stars.
public class wpnConfig : ConfigTable
{
    static wpnConfig s_instance;
    wpnConfig() : base("wpn") { }
    public static wpnConfig Instance() { return s_instance ??= new wpnConfig(); }
}

// One row a weapon, part and level: id = weaponID * 1000 + part * 100 + level.
public class wpn_parts : ConfigTable
{
    static wpn_parts s_instance;
    wpn_parts() : base("wpn_parts") { }
    public static wpn_parts Instance() { return s_instance ??= new wpn_parts(); }
}
