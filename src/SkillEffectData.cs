/*
 * Settings for one skill effect. A value of -1 marks an unset event id or no time limit.
 */
using UnityEngine;

public class SkillEffectData
{
    public string animation;
    public string sourceVfx;
    public string targetVfx;

    public int sourceEventId = -1;
    public int targetEventId = -1;

    public bool faceTarget = true;

    public float time = -1f;
}
