/*
 * Dragon config tables. Each class loads its rows through ConfigManager.LoadTable the first time
 * it is queried and then answers by a linear Find. ConfigDragonSkillGroup resolves a skill in two
 * steps: from the skill id to its group in the skill main table, then from that group to its row.
 * DragonConstants maps tendency numbers to model colour names.
 */
using System.Collections.Generic;

public class ConfigDragonTendencyBoostInfo
{
    public int tendency;
    public string skillId;
}

public class ConfigDragonTendencyBoost
{
    /// <summary>
    /// Null until the first query. After that the rows stay cached, even an empty list from a
    /// missing table, which then makes every lookup return null.
    /// </summary>
    private List<ConfigDragonTendencyBoostInfo> _rows;

    /// <summary>
    /// The tendency skill id of a tendency ("dark_2" ... "light_2"); null when it has no row.
    /// </summary>
    public string GetTendencySkillID(int tendency)
    {
        if (_rows == null)
        {
            _rows = ConfigManager.LoadTable<ConfigDragonTendencyBoostInfo>("dragon_tendency_boost");
        }
        // Find returns the first matching row, so if a tendency has duplicate rows the first one
        // wins.
        ConfigDragonTendencyBoostInfo info = _rows.Find(r => r.tendency == tendency);
        return info != null ? info.skillId : null;
    }
}

public class DragonInfo
{
    public int level;
    public int age;
}

public class ConfigDragon
{
    private List<DragonInfo> _rows;

    public DragonInfo GetDragonInfoByLevel(int level)
    {
        if (_rows == null)
        {
            _rows = ConfigManager.LoadTable<DragonInfo>("dragon");
        }
        // Null when no row has that level.
        return _rows.Find(r => r.level == level);
    }
}

public class ConfigDragonSkillMainInfo
{
    public int internalId;
    public int group;
    public int level;
}

public class ConfigDragonSkillMain
{
    private List<ConfigDragonSkillMainInfo> _rows;

    public ConfigDragonSkillMainInfo GetSkillMainInfo(int skillId)
    {
        if (_rows == null)
        {
            _rows = ConfigManager.LoadTable<ConfigDragonSkillMainInfo>("dragon_skill_main");
        }
        // Matched on internalId, and null when no row has it.
        return _rows.Find(r => r.internalId == skillId);
    }
}

public class ConfigDragonSkillGroupInfo
{
    public int internalId;
    public string IconPath;
}

public class ConfigDragonSkillGroup
{
    private List<ConfigDragonSkillGroupInfo> _rows;

    /// <summary>
    /// The group that the skill (a level of it in the skill main table) belongs to.
    /// </summary>
    public ConfigDragonSkillGroupInfo GetDragonSkillGroupBySkillId(int skillId)
    {
        if (_rows == null)
        {
            _rows = ConfigManager.LoadTable<ConfigDragonSkillGroupInfo>("dragon_skill_group");
        }
        // Goes through ConfigManager.inst, so it shares the skill main table's cached rows.
        ConfigDragonSkillMainInfo skill = ConfigManager.inst.DB_ConfigDragonSkillMain.GetSkillMainInfo(skillId);
        // Null when the skill is unknown or when its group has no row.
        return skill != null ? _rows.Find(r => r.internalId == skill.group) : null;
    }
}

public static class DragonConstants
{
    /// <summary>
    /// The model colour of each tendency, darkest (1) to lightest (5).
    /// </summary>
    public static readonly Dictionary<int, string> DragonPostfixDict = new Dictionary<int, string>
    {
        { 1, "black" },
        { 2, "red" },
        { 3, "green" },
        { 4, "blue" },
        { 5, "gold" },
    };
}
