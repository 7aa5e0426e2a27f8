// Stand-in plumbing shared by the SDK stand-ins (Funplus, U8): not an SDK of its own. The real
// services answer on a later frame, so each stand-in posts its answer here and a hidden
// MonoBehaviour delivers it from its Update.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SdkStandInRunner : MonoBehaviour
{
    private static SdkStandInRunner runner;
    private List<Action> pending = new List<Action>();

    /// <summary>
    /// Queues an answer for the runner's next Update. The runner is made on first use and made
    /// again when it has been destroyed (an engine reset drops what was still queued on it).
    /// </summary>
    public static void Post(Action answer)
    {
        if (!runner || !runner.gameObject)
        {
            GameObject go = new GameObject();
            go.name = "SdkStandInRunner";
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<SdkStandInRunner>();
        }
        runner.pending.Add(answer);
    }

    private void Update()
    {
        // Answers posted while these run wait for the next frame.
        List<Action> due = pending;
        pending = new List<Action>();
        for (int i = 0; i < due.Count; i++)
        {
            try
            {
                due[i]();
            }
            catch
            {
                // The rest keep their order and go out on the next frame; the engine logs the error.
                pending.InsertRange(0, due.GetRange(i + 1, due.Count - i - 1));
                throw;
            }
        }
    }
}
