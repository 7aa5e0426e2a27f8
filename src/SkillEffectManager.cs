/*
 * Keeps every playing SkillEffectPlayer by its Guid and updates them all on the Oscillator's
 * secondEvent once Startup has subscribed. Players add themselves when they start and ask for
 * removal when they stop. Removal is queued and applied after the update loop, because a player
 * may stop during its own Update.
 */
using System.Collections.Generic;

/// <summary>
/// 技能表现播放器
/// </summary>
public class SkillEffectManager
{
    private static SkillEffectManager _instance;

    private Dictionary<long, SkillEffectPlayer> _playerDict = new Dictionary<long, SkillEffectPlayer>();
    private Queue<long> _deleteQueue = new Queue<long>();

    public static SkillEffectManager Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new SkillEffectManager();
            }

            return _instance;
        }
    }

    public void Startup()
    {
        Oscillator.Instance.secondEvent += OnUpdate;
    }

    public void Terminate()
    {
        if(Oscillator.IsAvailable)
        {
            Oscillator.Instance.secondEvent -= OnUpdate;
        }

        RemoveAll();
    }

    private void OnUpdate(int delta)
    {
        var it = _playerDict.Values.GetEnumerator();
        while(it.MoveNext())
        {
            it.Current.Update();
        }

        // Removing entries during the enumeration above would make the dictionary enumerator
        // throw, so queued ids are removed here instead.
        while(_deleteQueue.Count > 0)
        {
            long guid = _deleteQueue.Dequeue();
            _playerDict.Remove(guid);
        }
    }

    public SkillEffectPlayer Get(long playerId)
    {
        SkillEffectPlayer player = null;
        if(_playerDict.TryGetValue(playerId, out player))
        {
            return player;
        }

        return null;
    }

    public void Add(SkillEffectPlayer player)
    {
        if(player == null)
        {
            return;
        }

        // Dictionary.Add throws on a duplicate Guid; each Play takes a fresh id.
        _playerDict.Add(player.Guid, player);
    }

    public void Remove(SkillEffectPlayer player)
    {
        if(player == null)
        {
            return;
        }

        _deleteQueue.Enqueue(player.Guid);
    }

    public void StopAll(bool clearAllVfx = false)
    {
        var it = _playerDict.Values.GetEnumerator();
        while(it.MoveNext())
        {
            it.Current.Stop(clearAllVfx);
        }

        // Each Stop queues its player for removal, then RemoveAll drops both the players and the
        // queue at once.
        RemoveAll();
    }

    public void RemoveAll()
    {
        _deleteQueue.Clear();
        _playerDict.Clear();
    }
}
