/*
 * Loads the role and gun tables from Resources on the first Instance() call; later calls return
 * the same object. Each table is kept as a jagged array indexed by the ids in the first two
 * columns of a row. TableSize sizes both array levels before any row is placed, so every row's
 * indices fit.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The config tables of Resources/Config, read once: roleConfigData[role][level] and
/// gunConfigData[gun][level].
/// </summary>
public class ConfigData
{
    private static ConfigData instance;

    public RoleConfig[][] roleConfigData;
    public GunConfig[][] gunConfigData;

    public static ConfigData Instance()
    {
        if (instance == null)
        {
            // instance is assigned before LoadConfig runs, so if a parse throws, later calls
            // return this object with whatever arrays were already filled.
            instance = new ConfigData();
            instance.LoadConfig();
        }
        return instance;
    }

    private void LoadConfig()
    {
        List<string[]> roleRows = ReadTable("Config/RoleConfig");
        // The outer length comes from the largest id in column 0, and each inner length from the
        // largest level among that id's rows. E.g. rows (0,0), (0,2), (1,0) give an outer length 2
        // and inner lengths 3 and 1, leaving slot [0][1] null.
        roleConfigData = new RoleConfig[TableSize(roleRows, 0)][];
        for (int i = 0; i < roleConfigData.Length; i++)
        {
            roleConfigData[i] = new RoleConfig[TableSize(roleRows, 1, i)];
        }
        foreach (string[] row in roleRows)
        {
            RoleConfig config = new RoleConfig();
            // Columns 2 to 9 fill the fields in this order. Any cell that is not an integer makes
            // int.Parse throw.
            config.ep = int.Parse(row[2]);
            config.costCoin = int.Parse(row[3]);
            config.costDaimond = int.Parse(row[4]);
            config.levelLimit = int.Parse(row[5]);
            config.life = int.Parse(row[6]);
            config.Skill0UnLock = int.Parse(row[7]);
            config.Skill1UnLock = int.Parse(row[8]);
            config.HpAdd = int.Parse(row[9]);
            roleConfigData[int.Parse(row[0])][int.Parse(row[1])] = config;
        }

        List<string[]> gunRows = ReadTable("Config/GunConfig");
        gunConfigData = new GunConfig[TableSize(gunRows, 0)][];
        for (int i = 0; i < gunConfigData.Length; i++)
        {
            gunConfigData[i] = new GunConfig[TableSize(gunRows, 1, i)];
        }
        foreach (string[] row in gunRows)
        {
            GunConfig config = new GunConfig();
            config.damage = int.Parse(row[2]);
            gunConfigData[int.Parse(row[0])][int.Parse(row[1])] = config;
        }
    }

    /// <summary>
    /// The rows of a csv table, header left out.
    /// </summary>
    private List<string[]> ReadTable(string path)
    {
        List<string[]> rows = new List<string[]>();
        string[] lines = Resources.Load<TextAsset>(path).text.Split('\n');
        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Trim().Length > 0)
            {
                rows.Add(lines[i].Trim().Split(','));
            }
        }
        return rows;
    }

    /// <summary>
    /// One more than the largest value in the column, counting only the rows whose first column is
    /// owner when an owner is given.
    /// </summary>
    private int TableSize(List<string[]> rows, int column, int owner = -1)
    {
        int size = 0;
        foreach (string[] row in rows)
        {
            // The default owner of -1 counts every row. An empty table gives 0.
            if (owner < 0 || int.Parse(row[0]) == owner)
            {
                size = System.Math.Max(size, int.Parse(row[column]) + 1);
            }
        }
        return size;
    }
}
