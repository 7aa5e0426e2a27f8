using System;
using UnityEngine;

/// <summary>
/// Something a vfx can be attached to.
/// </summary>
public interface IVfxTarget
{
    Transform transform { get; }

    Transform GetDummyPoint(string key);
}

public interface IVfx
{
    GameObject gameObject { get; }
}

public delegate void SkillEffectEventHandler(SkillEffectEvent.Type type, object param);

public class VfxManager
{
    static VfxManager _instance;

    public static VfxManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new VfxManager();
            }
            return _instance;
        }
    }

    public long CreateAndPlay(string asset, IVfxTarget target)
    {
        throw new NotImplementedException();
    }

    public IVfx GetVfxByGuid(long guid)
    {
        throw new NotImplementedException();
    }

    public void Delete(long guid)
    {
        throw new NotImplementedException();
    }
}

public class PrefabManagerEx
{
    static PrefabManagerEx _instance;

    public static PrefabManagerEx Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PrefabManagerEx();
            }
            return _instance;
        }
    }

    public GameObject Spawn(GameObject prefab, Transform parent)
    {
        throw new NotImplementedException();
    }

    public void Destroy(GameObject go)
    {
        throw new NotImplementedException();
    }
}

public class AssetManager
{
    static AssetManager _instance;

    public static AssetManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AssetManager();
            }
            return _instance;
        }
    }

    public UnityEngine.Object HandyLoad(string path)
    {
        throw new NotImplementedException();
    }
}
