/*
 * Exercises skill effects, dragon views and dragon lookups against the player's server state, and
 * prints each result through Program.Show. It first copies the dragons and artifacts from
 * GameServer's state into DBManager and restarts SkillEffectManager. It then drives
 * SkillEffectPlayer instances by sending animation events to the view's GameObject, the way the
 * engine delivers them. Every player made by NewPlayer appends its event types to one shared list,
 * and Events drains that list, so each printed event list covers only what happened since the
 * previous call. Vfxs and PointsInUse scan the scene to show what the players left behind.
 */
using System.Collections;
using System.Collections.Generic;
using DB;
using UnityEngine;

/// <summary>
/// The skill effect, dragon view and dragon data jobs.
/// </summary>
static class SkillJobs
{
    /// <summary>
    /// Shared by every player made through NewPlayer and emptied only by Events, so events from
    /// several players interleave in one list.
    /// </summary>
    static List<string> events = new List<string>();

    public static void Run()
    {
        // the player's dragons and artifacts, as the load reply gives them
        Hashtable state = GameServer.Instance.State;
        // Only the two keys are passed on, and this must run before DB_Dragon.Get(5001) below,
        // which reads these rows.
        DBManager.inst.UpdateDatas(new Hashtable { { "dragons", state["dragons"] }, { "artifacts", state["artifacts"] } });
        // started as the game's start does it (again if the start jobs ran)
        SkillEffectManager.Instance.Terminate();
        // Terminate then Startup is the same order GameEngine.Load uses.
        SkillEffectManager.Instance.Startup();

        // skill effect on a loaded dragon, at a position; the animation's events arrive by SendMessage
        DragonView view = new GameObject("Dragon").AddComponent<DragonView>();
        // The view's data comes from dragon 5001 at lod 0.
        view.Load(DragonUtils.GetDragonViewData(DBManager.inst.DB_Dragon.Get(5001), 0));
        SkillEffectData data = new SkillEffectData { animation = DragonViewConstants.Animation.Attack, sourceVfx = "fire", sourceEventId = DragonViewConstants.SourceEventId, targetVfx = "fire", targetEventId = DragonViewConstants.TargetEventId };
        SkillEffectPlayer player = NewPlayer(data);
        bool played = player.Play(view, new Vector3(10, 0, 5));
        Program.Show("Play attack_common at (10, 0, 5) on " + view.GameObject.name, played + ", animator " + view.GameObject.GetComponent<Animator>().CurrentState + ", events " + Events());
        // The first player is still playing here, so this shows what Play returns when called
        // again before the end event.
        Program.Show("second Play while playing", player.Play(view, new Vector3(1, 1, 1)));
        // Source then target: the vfx list printed next is built after both ids have reached the
        // view.
        Send(view, DragonViewConstants.SourceEventId);
        Send(view, DragonViewConstants.TargetEventId);
        Program.Show("animation events 1 and 2", "vfx " + Vfxs());
        // After the end event the printout shows the player's final events, how many dummy points
        // are still taken and which vfx remain in the scene.
        Send(view, AnimationEventHandler.EndEventId);
        Program.Show("end event", "events " + Events() + ", dummy points in use " + PointsInUse() + ", vfx left " + Vfxs());

        // a timed effect stops on the manager's second tick
        SkillEffectPlayer timed = NewPlayer(new SkillEffectData { animation = "special_00", time = 2 });
        timed.Play(view);
        // The two runs add up to 3.5 s of clock, so a 2 s effect ends between the two readings:
        // early holds the events up to 1.5 s, and the second Events call holds those from 1.5 s to
        // 3.5 s.
        EngineHost.RunFor(1.5f);
        string early = Events();
        EngineHost.RunFor(2f);
        Program.Show("time 2 s, after 1.5 s / 3.5 s", early + " / " + Events());

        // Stop(true) deletes the vfx; StopAll stops every player
        player.Play(view, new Vector3(-4, 0, 0));
        EngineHost.Frame();
        Send(view, DragonViewConstants.SourceEventId);
        Send(view, DragonViewConstants.TargetEventId);
        // Captured before Stop so the printout compares the vfx from both events with what remains
        // afterwards.
        string before = Vfxs();
        player.Stop(true);
        Program.Show("Stop(true) after two vfx", "vfx " + before + " -> " + Vfxs() + ", events " + Events());
        NewPlayer(data).Play(view);
        NewPlayer(data).Play(view, Vector3.one);
        // One source event goes to the view that both new players use, before StopAll stops them
        // together.
        Send(view, DragonViewConstants.SourceEventId);
        SkillEffectManager.Instance.StopAll(true);
        Program.Show("StopAll(true) on two players", "events " + Events() + ", vfx " + Vfxs() + ", dummy points in use " + PointsInUse());

        // the test component, driven as the engine would
        SkillEffectTest test = new GameObject("SkillEffectTest").AddComponent<SkillEffectTest>();
        test.source = view;
        test.target = DummyPoint.Create(new Vector3(0, 0, 8));
        // SendMessage calls the component's Play method by name, as the engine would for a
        // message.
        test.SendMessage("Play");
        // The same id 10 is sent before and after Stop, so the two vfx lists show what Stop
        // changed.
        Send(view, 10);
        Program.Show("SkillEffectTest Play, event 10", "animator " + view.GameObject.GetComponent<Animator>().CurrentState + ", vfx " + Vfxs());
        test.SendMessage("Stop");
        Send(view, 10);
        Program.Show("SkillEffectTest Stop, event 10 again", "vfx " + Vfxs());

        // dragon views
        DragonViewData viewData = DragonUtils.GetDragonViewData(2, 5, 0);
        // Set before Load so that Load sees the vfx list.
        viewData.vfxs = new[] { "fire" };
        DragonView shown = new GameObject("Shown").AddComponent<DragonView>();
        shown.Load(viewData);
        // The vfx is found under the head dummy point, and its world position is printed.
        Program.Show("Load with vfxs [fire]", "vfx at " + shown.GetDummyPoint(DragonViewConstants.DummyPoint.Head).GetComponentInChildren<Vfx>().transform.position);
        DragonView missing = new GameObject("Missing").AddComponent<DragonView>();
        // Only mainAsset is set. The printout then shows the colour kept in ViewData and whether
        // MainRenderer exists.
        missing.Load(new DragonViewData { mainAsset = "Prefab/Dragon/dragon/none" });
        missing.SetColor(Color.red);
        Program.Show("SetColor red on a view without its model", "view data " + ((DragonViewData)missing.ViewData).color + ", renderer " + (missing.MainRenderer != null));
        shown.SetColor(new Color(1, 0.5f, 0));
        // Reads the material's "_Color" property to show the colour SetColor applied.
        Program.Show("SetColor (1, 0.5, 0) after load", shown.MainRenderer.material.GetColor("_Color"));
        shown.SetAlpha(0.4f);
        Program.Show("SetAlpha 0.4", shown.MainRenderer.material.GetColor("_Color"));
        foreach (Vector3 dir in new[] { Vector3.right, Vector3.up })
        {
            shown.RotateInKingdom(dir);
            Program.Show("RotateInKingdom " + dir, "forward " + shown.GameObject.transform.forward + ", up " + shown.GameObject.transform.up);
        }

        // dragon data
        DragonData red = DBManager.inst.DB_Dragon.Get(5001), plain = DBManager.inst.DB_Dragon.Get(5002);
        // Two dragons with different tendencies, so one printout covers both lookups.
        Program.Show("tendency skill of dragons 5001 (tendency 2) / 5002 (tendency 0)", DragonUtils.GetDragonTendencySkillID(red) + " / " + DragonUtils.GetDragonTendencySkillID(plain));
        Program.Show("model path (2, 5, lod 0) / (2, 5, lod 1)", DragonUtils.GetDragonModelPath(2, 5, 0) + " / " + DragonUtils.GetDragonModelPath(2, 5, 1));
        Program.Show("model path (0, 5) / (2, 12)", DragonUtils.GetDragonModelPath(0, 5, 0) + " / " + DragonUtils.GetDragonModelPath(2, 12, 0));
        Program.Show("icon path (2, 8)", DragonUtils.GetDragonIconPath(2, 8));
        DragonViewData redData = DragonUtils.GetDragonViewData(red, 1);
        Program.Show("GetDragonViewData(5001, lod 1)", redData.mainAsset + ", " + redData.color);
        Program.Show("skill icons attack of 5001", Icons(DragonUtils.GetSkillIconData("attack", 5001)));
        // The third argument false is the variant labelled as leaving the artifacts out.
        Program.Show("skill icons attack of 5001 without artifacts", Icons(DragonUtils.GetSkillIconData("attack", 5001, false)));
    }

    /// <summary>
    /// Each player gets its data first and then a handler that records only the event type's name
    /// in the shared list; the parameter is dropped.
    /// </summary>
    static SkillEffectPlayer NewPlayer(SkillEffectData data)
    {
        SkillEffectPlayer player = new SkillEffectPlayer();
        player.SetData(data);
        player.OnEvent += (type, param) => events.Add(type.ToString());
        return player;
    }

    /// <summary>
    /// Delivers the event by method name with an AnimationEvent whose intParameter carries the id,
    /// the form the engine uses for animation events.
    /// </summary>
    static void Send(SpriteView view, int id)
    {
        view.GameObject.SendMessage(AnimationEventHandler.FunctionName, new AnimationEvent { intParameter = id });
    }

    /// <summary>
    /// Joins the recorded events and then clears them. For example, after events A and B it returns
    /// "[A B]", and a call right after that returns "[]".
    /// </summary>
    static string Events()
    {
        string s = string.Join(" ", events);
        events.Clear();
        return "[" + s + "]";
    }

    /// <summary>
    /// Walks every scene root and all Vfx beneath it; each entry is the vfx's parent name and its
    /// world position, joined by "; ".
    /// </summary>
    static string Vfxs()
    {
        List<string> shown = new List<string>();
        foreach (GameObject root in EngineHost.SceneObjects)
        {
            foreach (Vfx vfx in root.GetComponentsInChildren<Vfx>())
                shown.Add(vfx.transform.parent.name + " " + vfx.transform.position);
        }
        return "[" + string.Join("; ", shown) + "]";
    }

    static int PointsInUse()
    {
        // GetComponentsInChildren also returns the template's own DummyPoint, so one is taken off.
        // For example, the template plus two points in use gives 3 - 1 = 2.
        return DummyPoint.Template.gameObject.GetComponentsInChildren<DummyPoint>().Length - 1;
    }

    static string Icons(List<IconData> icons)
    {
        // Each icon becomes its image, its contents comma-joined in brackets, and its first flag;
        // icons are separated by " | ".
        return string.Join(" | ", icons.ConvertAll(i => i.image + " [" + string.Join(",", i.contents) + "] " + i.flags[0]));
    }
}
