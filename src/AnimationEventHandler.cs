using System;

using UnityEngine;

/* Usage: attach this file to the Root(sibling to the 'Animation') of the animation clip you want to add event

 * Add a animation event 'AnimationEventCallback':(assets-Animation Events)
 *               DO NOT specify the 'Function name'!!
 *               In the 'Int' row of event, define what you want to do with this event, should different with others events in the same onject.
 */
public class AnimationEventHandler : MonoBehaviour
{
    /// <summary>
    /// Animation events with this Int value mark the end of a clip for SkillEffectPlayer.
    /// </summary>
    public const int EndEventId = int.MaxValue;

    public const string FunctionName = "AnimationEventCallback";

    public event Action<AnimationEvent> OnAnimationEvent;

    /// <summary>
    /// Found by name through Unity's animation event dispatch. Events are dropped while the
    /// component is disabled or nobody is listening.
    /// </summary>
    private void AnimationEventCallback(AnimationEvent e)
    {
        if (gameObject && this.enabled && OnAnimationEvent != null)
        {
            OnAnimationEvent.Invoke(e);
        }
    }
}
