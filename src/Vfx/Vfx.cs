using System.Collections.Generic;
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

/// <summary>
/// The script on a vfx prefab: names the target's dummy point it is shown at, and how long it
/// plays before it goes back to the pool (0: until deleted).
/// </summary>
public class Vfx : MonoBehaviour, IVfx
{
    public string dummyPoint;
    public float duration;

    internal long guid;
    internal float startTime;

    void Update()
    {
        if (duration > 0 && Time.time - startTime >= duration)
        {
            VfxManager.Instance.Delete(guid);
        }
    }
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

    private Dictionary<long, Vfx> _vfxDict = new Dictionary<long, Vfx>();
    private long _nextGuid;

    /// <summary>
    /// Spawns the vfx prefab "Prefab/Vfx/asset" at the target's dummy point; 0 when it is missing.
    /// </summary>
    public long CreateAndPlay(string asset, IVfxTarget target)
    {
        GameObject prefab = AssetManager.Instance.HandyLoad("Prefab/Vfx/" + asset) as GameObject;
        Vfx template = prefab != null ? prefab.GetComponent<Vfx>() : null;
        if (template == null || target == null)
        {
            D.error("[Vfx] cannot play " + asset);
            return 0;
        }
        Vfx vfx = PrefabManagerEx.Instance.Spawn(prefab, target.GetDummyPoint(template.dummyPoint)).GetComponent<Vfx>();
        vfx.guid = ++_nextGuid;
        vfx.startTime = Time.time;
        _vfxDict[vfx.guid] = vfx;
        return vfx.guid;
    }

    public IVfx GetVfxByGuid(long guid)
    {
        Vfx vfx;
        return _vfxDict.TryGetValue(guid, out vfx) && vfx ? vfx : null;
    }

    public void Delete(long guid)
    {
        Vfx vfx;
        if (_vfxDict.TryGetValue(guid, out vfx))
        {
            _vfxDict.Remove(guid);
            PrefabManagerEx.Instance.Destroy(vfx.gameObject);
        }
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

    private Dictionary<GameObject, Stack<GameObject>> _pools = new Dictionary<GameObject, Stack<GameObject>>();
    private Dictionary<GameObject, GameObject> _prefabOf = new Dictionary<GameObject, GameObject>();
    private Dictionary<GameObject, GameObject> _originals = new Dictionary<GameObject, GameObject>();

    /// <summary>
    /// A copy of the prefab under parent: a pooled one when there is one, else a new clone.
    /// </summary>
    public GameObject Spawn(GameObject prefab, Transform parent)
    {
        Stack<GameObject> pool;
        GameObject go = null;
        if (_pools.TryGetValue(prefab, out pool))
        {
            while (pool.Count > 0 && go == null)
            {
                go = pool.Pop();
            }
        }
        if (go == null)
        {
            go = (GameObject)Object.Instantiate(Original(prefab));
            go.name = prefab.name + "(Clone)";
            _prefabOf[go] = prefab;
        }
        go.transform.SetParent(parent, false);
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// The prefab as it was at its first spawn, kept inactive: what is put under the prefab later
    /// (a template that is also the parent of its copies) is not copied again.
    /// </summary>
    GameObject Original(GameObject prefab)
    {
        GameObject original;
        if (!_originals.TryGetValue(prefab, out original) || !original)
        {
            original = (GameObject)Object.Instantiate(prefab);
            original.SetActive(false);
            _originals[prefab] = original;
        }
        return original;
    }

    /// <summary>
    /// Deactivates a spawned object and keeps it for the next Spawn; others are destroyed.
    /// </summary>
    public void Destroy(GameObject go)
    {
        GameObject prefab;
        if (go == null || !_prefabOf.TryGetValue(go, out prefab))
        {
            Object.Destroy(go);
            return;
        }
        go.SetActive(false);
        if (!_pools.ContainsKey(prefab))
        {
            _pools[prefab] = new Stack<GameObject>();
        }
        _pools[prefab].Push(go);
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
        return Resources.Load(path);
    }
}
