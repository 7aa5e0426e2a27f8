using System.Collections.Generic;

public class ConfigDragonTendencyBoost
{
    public string GetTendencySkillID(int tendency)
    {
        throw new System.NotImplementedException();
    }
}

public class DragonInfo
{
    public int level;
    public int age;
}

public class ConfigDragon
{
    public DragonInfo GetDragonInfoByLevel(int level)
    {
        throw new System.NotImplementedException();
    }
}

public class ConfigDragonSkillMainInfo
{
    public int internalId;
    public int level;
}

public class ConfigDragonSkillMain
{
    public ConfigDragonSkillMainInfo GetSkillMainInfo(int skillId)
    {
        throw new System.NotImplementedException();
    }
}

public class ConfigDragonSkillGroupInfo
{
    public int internalId;
    public string IconPath;
}

public class ConfigDragonSkillGroup
{
    public ConfigDragonSkillGroupInfo GetDragonSkillGroupBySkillId(int skillId)
    {
        throw new System.NotImplementedException();
    }
}

public static class DragonConstants
{
    public static readonly Dictionary<int, string> DragonPostfixDict = new Dictionary<int, string>();
}
