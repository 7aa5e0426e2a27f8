/*
 * Plays one skill effect. It starts the source's animation and listens for its animation events,
 * launching the source and target effects at the configured event ids. The effect ends when the
 * animation's end event arrives or, if a time is set, after that many seconds. SetData must be
 * called before Play. While playing, the player is registered with SkillEffectManager, which
 * drives Update. Stop unhooks the event, unregisters the player and destroys any dummy point made
 * for a position target.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 技能表现播放
/// </summary>
public class SkillEffectPlayer
{
    private long _guid;

    private SpriteView _source;
    private IVfxTarget _target;

    private IVfx _sourceVfx;
    private IVfx _targetVfx;

    private SkillEffectData _data;

    private bool _isPlaying;

    // 场景操作相关
    private DummyPoint _dummyPoint; 

    /// <summary>
    /// 表现Guid
    /// </summary>
    public long Guid { get { return _guid; } }

    /// <summary>
    /// 表现事件
    /// </summary>
    public event SkillEffectEventHandler OnEvent;

    /// <summary>
    /// 设置播放数据
    /// </summary>
    public virtual void SetData(SkillEffectData data)
    {
        _data = data;
    }

    /// <summary>
    /// 播放
    /// </summary>
    public virtual bool Play(SpriteView source, Vector3 position)
    {
        // A position target gets a temporary DummyPoint. It is kept for Stop to destroy, or
        // destroyed at once if playing fails.
        DummyPoint point = DummyPoint.Create(position);
        if(!Play(source, point))
        {
            DummyPoint.Destory(point);

            return false;
        }

        _dummyPoint = point;
        return true;
    }

    public virtual bool Play(SpriteView source, IVfxTarget target = null)
    {
        if(_data == null || source == null)
        {
            return false;
        }

        // Runs one effect at a time, so a second Play before Stop is refused.
        if(_isPlaying)
        {
            return false;
        }

        _isPlaying = true;

        // A new Guid on every play keeps the manager's dictionary key unique even when this object
        // is reused.
        _guid = ClientIdCreater.CreateLongId (ClientIdCreater.IdType.SKILL_EFFECT);
        _source = source;
        _target = target;

        if(_data.faceTarget && target != null)
        {
            _source.FaceTo(target.transform);
        }

        _source.OnAnimationEvent += OnSourceAnimationEvent;        
        _source.PlayAnimation(_data.animation, 0.5f);

        _startTime = Time.time;

        SkillEffectManager.Instance.Add(this);

        TriggerEvent(SkillEffectEvent.Type.OnStart);

        return true;
    }

    private float _startTime = -1;
    /// <summary>
    /// 更新
    /// </summary>
    public virtual void Update()
    {
        // When a time is set, the effect ends by time alone, and the animation end event only
        // reports OnSourceActionEnd. A stopped player still queued for removal does nothing.
        if(_isPlaying && _data.time != -1 && Time.time - _startTime > _data.time)
        {
            Stop();
        }
    }

    /// <summary>
    /// 停止
    /// </summary>
    public virtual void Stop(bool clearAllVfx = false)
    {
        if(!_isPlaying)
        {
            return;
        }

        // OnEnd fires while source and target are still set, before anything is released.
        TriggerEvent(SkillEffectEvent.Type.OnEnd);

        SkillEffectManager.Instance.Remove(this);

        if(clearAllVfx)
        {
            ClearAllVfx();
        }

        _source.OnAnimationEvent -= OnSourceAnimationEvent;
        _source = null;
        _target = null;

        _startTime = -1;
        
        _isPlaying = false;

		if(_dummyPoint != null)
		{
			DummyPoint.Destory(_dummyPoint);
			_dummyPoint = null;
		}
    }

    /// <summary>
    /// 清理
    /// </summary>
    public virtual void Clear(bool clearAllVfx = true)
    {
        // Unlike Stop, this deletes the effects by default. It also drops the data, so Play fails
        // until SetData is called again.
        Stop(clearAllVfx);

        _data = null;
    }

    private void TriggerEvent(SkillEffectEvent.Type type, object param = null)
    {
        if(OnEvent != null)
        {
            OnEvent(type, null);
        }
    }

    protected virtual void OnSourceAnimationEvent(AnimationEvent e)
    {
        if(e == null)
        {
            return;
        }

        // The three checks are independent, so one event int can launch both effects when the
        // source and target ids are equal.
        if(e.intParameter == _data.sourceEventId)
        {
            TriggerSourceVfx();
        }

        if(e.intParameter == _data.targetEventId)
        {
            TriggerTargetVfx();
        }

        if(e.intParameter == AnimationEventHandler.EndEventId)
        {
            OnSourceAnimationEnd();
        }
    }

    protected virtual void OnSourceAnimationEnd()
    {
        TriggerEvent(SkillEffectEvent.Type.OnSourceActionEnd);
        // With no time limit, the end of the animation ends the effect; otherwise Update ends it.
        if (_data.time == -1)
        {
            Stop ();
        }
    }

    protected virtual void TriggerSourceVfx()
    {
        PlayVfx(_data.sourceVfx, _source);
    }

    protected virtual void TriggerTargetVfx()
    {
        PlayVfx(_data.targetVfx, _target);
    }

    // 播放特效
    // asset: 资源                      
    // target 特效表现目标
    protected void PlayVfx(string asset, IVfxTarget target)
    {
        if(string.IsNullOrEmpty(asset) || target == null)
        {
            return;
        }
		long id = VfxManager.Instance.CreateAndPlay(asset, target);
        
        IVfx vfx = VfxManager.Instance.GetVfxByGuid(id);

		if(vfx != null && target != null)
		{
			// Puts the effect on the same layer as the target's GameObject.
			Utils.SetLayer(vfx.gameObject, target.transform.gameObject.layer);
		}

		// Ids accumulate across plays until ClearAllVfx deletes them through VfxManager; a plain
		// Stop leaves them in place.
		_vfxIds.Add(id);
    }

    private HashSet<long> _vfxIds = new HashSet<long>();
    protected void ClearAllVfx()
    {
        var it = _vfxIds.GetEnumerator();
        while(it.MoveNext())
        {
            VfxManager.Instance.Delete(it.Current);
        }

        _vfxIds.Clear();
    }
}
