/*
 * Tests skill effect playback and dragon views on a world whose dragon and artifact tables are
 * loaded into DBManager from the server sample. Tests play SkillEffectPlayers on dragon 5001's
 * view and fire its animation events by SendMessage. They then check the positions of every Vfx in
 * the scene and the effect events collected in order. Others cover the pool of DummyPoint targets,
 * timed effects, and DragonView colour, alpha and kingdom rotation. The last test checks the model
 * paths, tendency skills and skill icons DragonUtils reads from config and player data.
 */
using System.Collections;
using System.Collections.Generic;
using DB;
using UnityEngine;
using Xunit;

public class SkillTests
{
    /// <summary>
    /// Every OnEvent from every player made by NewPlayer, in arrival order, so tests can count
    /// OnEnd across players.
    /// </summary>
    List<SkillEffectEvent.Type> events = new List<SkillEffectEvent.Type>();
    DragonView view;

    public SkillTests()
    {
        World.Reset();
        Hashtable state = GameServer.Instance.State;
        DBManager.inst.UpdateDatas(new Hashtable { { "dragons", state["dragons"] }, { "artifacts", state["artifacts"] } });
        // The manager must be started before any player plays, since StopAll and the shared ticks
        // run through it.
        SkillEffectManager.Instance.Startup();
        view = new GameObject("Dragon").AddComponent<DragonView>();
        view.Load(DragonUtils.GetDragonViewData(DBManager.inst.DB_Dragon.Get(5001), 0));
    }

    SkillEffectPlayer NewPlayer(float time = -1)
    {
        SkillEffectPlayer player = new SkillEffectPlayer();
        // Event 1 starts the source vfx and event 2 the target vfx; time -1 ends the effect on the
        // animation's end event, while a positive time keeps it running for that many seconds.
        player.SetData(new SkillEffectData { animation = "attack_common", sourceVfx = "fire", sourceEventId = 1, targetVfx = "fire", targetEventId = 2, time = time });
        player.OnEvent += (type, param) => events.Add(type);
        return player;
    }

    void Send(int id)
    {
        // Delivers an animation event to the view's object the way the animator would, carrying
        // the id in intParameter.
        view.GameObject.SendMessage("AnimationEventCallback", new AnimationEvent { intParameter = id });
    }

    static List<Vector3> Vfxs()
    {
        List<Vector3> found = new List<Vector3>();
        // Every scene root and its children are searched, so vfx parented under views or points
        // count too.
        foreach (GameObject root in EngineHost.SceneObjects)
        {
            foreach (Vfx vfx in root.GetComponentsInChildren<Vfx>())
                found.Add(vfx.transform.position);
        }
        return found;
    }

    [Fact]
    public void SkillEffectPlaysVfxOnEventsAndEndsOnTheEndEvent()
    {
        // Play returns true once started and switches the animator to the effect's animation.
        Assert.True(NewPlayer().Play(view, new Vector3(10, 0, 5)));
        Assert.Equal("attack_common", view.GameObject.GetComponent<Animator>().CurrentState);
        Send(1);
        Send(2);
        // The source vfx sits at an offset of (0, 2, 1.5) from the view at the origin, as the
        // dragon at x 3 below confirms, and the target vfx sits at the given point.
        Assert.Equal(new[] { new Vector3(0, 2, 1.5f), new Vector3(10, 0, 5) }, Vfxs());
        Send(AnimationEventHandler.EndEventId);
        Assert.Equal(new[] { SkillEffectEvent.Type.OnStart, SkillEffectEvent.Type.OnSourceActionEnd, SkillEffectEvent.Type.OnEnd }, events);
        // the point went back to the pool, and the source vfx ends after its second
        Assert.Single(Vfxs());
        EngineHost.RunFor(1.2f);
        Assert.Empty(Vfxs());
    }

    [Fact]
    public void TimedEffectOutlivesTheEndEventAndStopsOnTheSecondTick()
    {
        // A 2-second effect: the end event raises OnSourceActionEnd but OnEnd waits, absent at 1.5
        // seconds and present by 3.5.
        NewPlayer(2).Play(view);
        Send(AnimationEventHandler.EndEventId);
        EngineHost.RunFor(1.5f);
        Assert.Equal(new[] { SkillEffectEvent.Type.OnStart, SkillEffectEvent.Type.OnSourceActionEnd }, events);
        EngineHost.RunFor(2f);
        Assert.Equal(SkillEffectEvent.Type.OnEnd, events[2]);
    }

    [Fact]
    public void AClearedEffectStillQueuedDoesNotStopTheTicks()
    {
        SkillEffectPlayer cleared = NewPlayer(5);
        cleared.Play(view);
        cleared.Clear();
        NewPlayer(1).Play(view);
        EngineHost.RunFor(2.5f);
        // Two OnEnd events by 2.5 seconds show the 1-second effect ended on time although the
        // cleared one was queued before it.
        Assert.Equal(2, events.FindAll(e => e == SkillEffectEvent.Type.OnEnd).Count);
    }

    [Fact]
    public void StopClearsVfxOnlyWhenAskedAndARefusedPlayLeaksNoPoint()
    {
        SkillEffectPlayer player = NewPlayer();
        player.Play(view, Vector3.one);
        // A second Play while the first runs is refused, and the refused call must not take a
        // point from the pool.
        Assert.False(player.Play(view, Vector3.zero));
        Send(1);
        player.Stop();
        // A plain Stop keeps the vfx it played, and the point went back, so only the template
        // itself is found.
        Assert.Single(Vfxs());
        Assert.Single(DummyPoint.Template.gameObject.GetComponentsInChildren<DummyPoint>());
        player.Play(view, Vector3.one);
        Send(1);
        // a second point while one is in use is a clean copy of the template: the template, two points
        NewPlayer().Play(view, new Vector3(2, 0, 0));
        Assert.Equal(3, DummyPoint.Template.gameObject.GetComponentsInChildren<DummyPoint>().Length);
        NewPlayer().Play(view);
        Send(2);
        // clearing deletes every vfx the player played, the one kept by the plain Stop too
        SkillEffectManager.Instance.StopAll(true);
        Assert.Empty(Vfxs());
        // Each of the four plays ends once, the one ended by the plain Stop included.
        Assert.Equal(4, events.FindAll(e => e == SkillEffectEvent.Type.OnEnd).Count);
    }

    [Fact]
    public void SkillEffectTestPlaysAndStopsByMessage()
    {
        SkillEffectTest test = new GameObject("Test").AddComponent<SkillEffectTest>();
        test.source = view;
        test.target = DummyPoint.Create(new Vector3(0, 0, 8));
        test.SendMessage("Play");
        // This effect answers to event 10 for both vfx, so one event places the source vfx and the
        // target point's vfx together.
        Send(10);
        Assert.Equal(new[] { new Vector3(0, 2, 1.5f), new Vector3(0, 0, 8) }, Vfxs());
        test.SendMessage("Stop");
        Send(10);
        // After the Stop message a further event 10 adds no vfx.
        Assert.Equal(2, Vfxs().Count);
    }

    [Fact]
    public void DragonViewShowsVfxColourAndKingdomTurn()
    {
        DragonViewData data = DragonUtils.GetDragonViewData(2, 5, 0);
        data.vfxs = new[] { "fire" };
        DragonView shown = new GameObject("Shown").AddComponent<DragonView>();
        shown.transform.position = new Vector3(3, 0, 0);
        shown.Load(data);
        Assert.Contains(new Vector3(3, 2, 1.5f), Vfxs());
        DragonView missing = new GameObject("Missing").AddComponent<DragonView>();
        missing.Load(new DragonViewData { mainAsset = "none" });
        missing.SetColor(Color.red);
        // A view whose asset is missing still stores the colour in its view data.
        Assert.Equal(Color.red, ((DragonViewData)missing.ViewData).color);
        shown.SetColor(new Color(1, 0.5f, 0));
        shown.SetAlpha(0.4f);
        // SetAlpha keeps the colour and replaces only its alpha in the material's _Color.
        Assert.Equal(new Color(1, 0.5f, 0, 0.4f), shown.MainRenderer.material.GetColor("_Color"));
        shown.RotateInKingdom(Vector3.up);
        Vector3 forward = shown.GameObject.transform.forward;
        // The kingdom turn tilts the model by 30 degrees: forward becomes (0, 0.5, 0.866), the
        // sine and cosine of 30, and up leans back to z -0.5.
        Assert.Equal(0.5f, forward.y, 3);
        Assert.Equal(0.866f, forward.z, 3);
        Assert.Equal(-0.5f, shown.GameObject.transform.up.z, 3);
    }

    [Fact]
    public void DragonUtilsReadsConfigAndPlayerData()
    {
        DragonData red = DBManager.inst.DB_Dragon.Get(5001);
        // Dragon 5001 reads a dark tendency skill, while 5002 falls back to normal.
        Assert.Equal("dark_1", DragonUtils.GetDragonTendencySkillID(red));
        Assert.Equal("normal", DragonUtils.GetDragonTendencySkillID(DBManager.inst.DB_Dragon.Get(5002)));
        Assert.Equal("Prefab/Dragon/dragon/lv2/dragon_lv2_red_high", DragonUtils.GetDragonViewData(red, 1).mainAsset);
        Assert.Equal("Prefab/Dragon/dragon/dragon_lv3_green", DragonUtils.GetDragonModelPath(0, 5, 0));
        Assert.Equal("Prefab/Dragon/dragon/dragon_lv3_green", DragonUtils.GetDragonModelPath(2, 12, 0));
        Assert.Equal("Texture/Dragon/icon_dragon_portrait_3", DragonUtils.GetDragonIconPath(2, 8));
        List<IconData> icons = DragonUtils.GetSkillIconData("attack", 5001);
        Assert.Equal(2, icons.Count);
        // Dragon 5001 has two attack icons; passing false blanks the +3 entry, and 5002 has no
        // attack icons at all.
        Assert.Equal(new[] { "2", "+3", "2" }, icons[0].contents);
        Assert.Equal(new[] { true }, icons[0].flags);
        Assert.Equal(new[] { "1", "", "0" }, icons[1].contents);
        Assert.Equal("", DragonUtils.GetSkillIconData("attack", 5001, false)[0].contents[1]);
        Assert.Empty(DragonUtils.GetSkillIconData("attack", 5002));
    }
}
