/*
 * Sets up a sample effect in code: an attack animation on the source dragon, with a fire effect on
 * both source and target at event 10.
 */
using UnityEngine;

public class SkillEffectTest : MonoBehaviour
{
    public DragonView source;

    public IVfxTarget target;

    private SkillEffectPlayer _player;

	void Start ()
    {
    }

    private void Play()
    {
        SkillEffectData data = new SkillEffectData();
        data.animation = "attack";
        data.sourceVfx = "fire";
        data.sourceEventId = 10;
        data.targetVfx = "fire";
        data.targetEventId = 10;

        _player = new SkillEffectPlayer();
        _player.SetData(data);
        _player.Play(source, target);
    }

    private void Stop()
    {
        _player.Stop();
    }
}
