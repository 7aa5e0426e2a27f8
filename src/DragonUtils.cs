/*
 * Maps dragon data and config tables to the strings the client needs: the tendency skill id picked
 * from a fixed list, prefab and icon paths built from the dragon's age for a level, and icon data
 * for a skill bar. Static tables are read through ConfigManager and per-dragon records through
 * DBManager. Missing model data falls back to a fixed prefab path.
 */
using System.Collections.Generic;
using DB;
using UnityEngine;

public static class DragonUtils
{
    /// <summary>
    /// Ordered from dark to light. The index into this array is what GetDragonTendencySkillIDIndex
    /// returns, and index 2 is its fallback.
    /// </summary>
    public static readonly string[] DRAGON_TENDENCY_SKILL_IDS = new string[]
    {
        "dark_2",
        "dark_1",
        "normal",
        "light_1",
        "light_2",
    };

    public static string GetDragonTendencySkillID(DragonData dragonData)
    {
        int index = GetDragonTendencySkillIDIndex(dragonData);
        return DRAGON_TENDENCY_SKILL_IDS[index];
    }

    public static int GetDragonTendencySkillCount()
    {
        return DRAGON_TENDENCY_SKILL_IDS.Length;
    }

    public static int GetDragonTendencySkillIDIndex(DragonData dragonData)
    {
        // A linear search maps the configured id to its position, so "light_1" gives 3. An id not
        // in the list yields 2, the "normal" entry.
        string skillID = ConfigManager.inst.DB_ConfigDragonTendencyBoost.GetTendencySkillID(dragonData.tendency);
        for (int i = 0; i < DRAGON_TENDENCY_SKILL_IDS.Length; ++i)
        {
            if(skillID == DRAGON_TENDENCY_SKILL_IDS[i])
            {
                return i;
            }
        }

        return 2;
    }

    public static string GetDragonModelPath(int character, int level, int lodLevel)
    {
        string postfix = null;
        DragonInfo info = ConfigManager.inst.DB_ConfigDragon.GetDragonInfoByLevel(level);
        if(info != null)
        {
            int age = info.age;
            if(DragonConstants.DragonPostfixDict.TryGetValue(character, out postfix))
            {
                // Both placeholders take the config age, so age 3 with postfix p gives
                // Prefab/Dragon/dragon/lv3/dragon_lv3_p, with _high appended when lodLevel is
                // above 0.
                string path = string.Format("Prefab/Dragon/dragon/lv{0}/dragon_lv{0}_{1}", age, postfix);
                if(lodLevel > 0)
                {
                    path += "_high";
                }

                return path;
            }
        }
        
        // Reached when the level has no DragonInfo or the character has no postfix entry.
        return "Prefab/Dragon/dragon/dragon_lv3_green";
    }

    public static Color GetDragonColor(int character, int level)
    {
        return Color.black;
    }

    public static string GetDragonImagePath(int character, int level)
    {
        return "missing";
    }

    public static string GetDragonIconPath(int character, int level)
    {
        DragonInfo info = ConfigManager.inst.DB_ConfigDragon.GetDragonInfoByLevel(level);
        return "Texture/Dragon/icon_dragon_portrait_" + info.age;
    }

    public static DragonViewData GetDragonViewData(int character, int level, int lodLevel)
    {
        DragonViewData viewData = new DragonViewData();
        viewData.mainAsset = GetDragonModelPath(character, level, lodLevel);
        viewData.color = GetDragonColor(character, level);

        return viewData;
    }

    public static DragonViewData GetDragonViewData(DB.DragonData data, int lodLevel)
    {
        if(data == null)
        {
            return null;
        }

        return GetDragonViewData(data.tendency, data.Level, lodLevel);
    }

    /// <summary>
    /// 返回技能Icon数据
    /// </summary>
    /// <param name="useArtifact">false:不计算神器附加值 true:计算神器附加值</param>
    public static List<IconData> GetSkillIconData(string skillType, long dragonId, bool useArtifact = true)
    {
        List<IconData> result = new List<IconData>();
        DB.DragonData dragonData = DBManager.inst.DB_Dragon.Get(dragonId);
        // A missing dragon and an unset skill bar both give an empty list rather than null.
        if (dragonData == null)
            return result;
        List<int> skills = dragonData.Skills.GetSkillBar(skillType);
        if (skills == null)
            return result;
        for (int i = 0; i < skills.Count; ++i)
        {
            // An id of 0 marks an empty slot and yields no icon, so the result can be shorter than
            // the bar.
            if (skills[i] == 0)
                continue;
            ConfigDragonSkillMainInfo skillMain = ConfigManager.inst.DB_ConfigDragonSkillMain.GetSkillMainInfo(skills[i]);
            ConfigDragonSkillGroupInfo skillGroup = ConfigManager.inst.DB_ConfigDragonSkillGroup.GetDragonSkillGroupBySkillId(skills[i]);
            string extra = string.Empty;
            if (useArtifact)
            {
                int extraLevel = DBManager.inst.DB_Artifact.GetExtarLevel(dragonData.Uid, skillGroup.internalId);
                // An artifact bonus of 2 shows as "+2"; zero or less shows nothing.
                extra = extraLevel > 0 ? "+" + extraLevel : string.Empty;
            }
            int starLevel = dragonData.GetSkillGroupStarLevel(skillGroup.internalId);
            // The single flag is set when the group has at least one star. The texts are skill
            // level, artifact bonus and star level, in that order.
            bool[] flags = { (starLevel > 0) };
            IconData iconData = new IconData(skillGroup.IconPath, flags, new string[] { skillMain.level.ToString(), extra, starLevel.ToString() });
            result.Add(iconData);
        }
        return result;
    }
}
