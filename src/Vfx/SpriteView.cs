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

    private Animator _animator;

    /// <summary>
    /// Sets the view data, loads the model from mainAsset under this view, and calls OnLoad; a
    /// missing model leaves the view with its data and no model.
    /// </summary>
    public void Load(SpriteViewData viewData)
    {
        ViewData = viewData;
        GameObject prefab = AssetManager.Instance.HandyLoad(viewData.mainAsset) as GameObject;
        if (prefab == null)
        {
            D.error("[SpriteView] missing model " + viewData.mainAsset);
            return;
        }
        GameObject = (GameObject)Instantiate(prefab);
        GameObject.transform.SetParent(transform, false);
        MainRenderer = GameObject.GetComponentInChildren<Renderer>();
        _animator = GameObject.GetComponentInChildren<Animator>();
        AnimationEventHandler handler = GameObject.GetComponentInChildren<AnimationEventHandler>();
        if (handler != null)
        {
            handler.OnAnimationEvent += OnModelAnimationEvent;
        }
        OnLoad();
    }

    private void OnModelAnimationEvent(AnimationEvent e)
    {
        if (OnAnimationEvent != null)
        {
            OnAnimationEvent(e);
        }
    }

    protected virtual void OnLoad()
    {
    }

    public virtual void FaceTo(Transform target)
    {
        transform.LookAt(target.position, Vector3.up);
    }

    public void PlayAnimation(string name, float fade)
    {
        if (_animator != null)
        {
            _animator.CrossFade(name, fade);
        }
    }

    public long PlayVfx(string asset)
    {
        return VfxManager.Instance.CreateAndPlay(asset, this);
    }

    /// <summary>
    /// The model's child named key (DragonViewConstants.DummyPoint), else this view's transform.
    /// </summary>
    public Transform GetDummyPoint(string key)
    {
        Transform point = GameObject != null && !string.IsNullOrEmpty(key) ? GameObject.transform.Find(key) : null;
        return point != null ? point : transform;
    }
}
