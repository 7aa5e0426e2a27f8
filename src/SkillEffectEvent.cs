/// <summary>
/// 技能表现事件信息类
/// </summary>
public class SkillEffectEvent
{
    /// <summary>
    /// OnStart comes from Play, OnEnd from Stop, and OnSourceActionEnd from the animation's end
    /// event.
    /// </summary>
    public enum Type
    {
        OnStart,
        OnEnd,
        OnSourceActionEnd
    }
}
