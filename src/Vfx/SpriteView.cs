using System;
using UnityEngine;

public class SpriteViewData
{
    public string mainAsset;
}

/// <summary>
/// A view that shows a model loaded from its view data, plays its animations and vfx, and
/// forwards the model's animation events.
/// </summary>
public class SpriteView : MonoBehaviour, IVfxTarget
{
    public event Action<AnimationEvent> OnAnimationEvent;

    public SpriteViewData ViewData { get; private set; }

    public GameObject GameObject { get; private set; }

    public Renderer MainRenderer { get; private set; }

    public void Load(SpriteViewData viewData)
    {
        throw new NotImplementedException();
    }

    protected virtual void OnLoad()
    {
    }

    public virtual void FaceTo(Transform target)
    {
        throw new NotImplementedException();
    }

    public void PlayAnimation(string name, float fade)
    {
        throw new NotImplementedException();
    }

    public long PlayVfx(string asset)
    {
        throw new NotImplementedException();
    }

    public Transform GetDummyPoint(string key)
    {
        throw new NotImplementedException();
    }
}
