/// <summary>
/// Unique client-side ids, one counter per kind.
/// </summary>
public static class ClientIdCreater
{
    public enum IdType
    {
        SKILL_EFFECT
    }

    static long[] _counters = new long[System.Enum.GetValues(typeof(IdType)).Length];

    public static long CreateLongId(IdType type)
    {
        return ++_counters[(int)type];
    }
}
