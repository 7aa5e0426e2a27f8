/*
 * Derives a target frame duration from frameRate when started and, on every LateUpdate, measures
 * the real time elapsed since the previous LateUpdate; the component persists across scene loads.
 */
using UnityEngine;

public class FPSCap : MonoBehaviour {

    //上一帧结束的时间
    private float oldTime;
    //每帧的目标时长
    private float theDeltaTime;
    //返回自游戏启动或脚本被实例化的秒数
    private float curTime;
    //逝去的时间
    private float timeTaken;

    //帧率
    public int frameRate = 30;

    void Start() {
        //每帧的目标时长
        theDeltaTime = 1.0f / frameRate;
        //记录起始时间
        oldTime = Time.realtimeSinceStartup;

        //场景切换时不销毁
        DontDestroyOnLoad (this);
    }

    void LateUpdate() {
        //返回自游戏启动或脚本被实例化的秒数
        curTime = Time.realtimeSinceStartup;

        //逝去的时间
        //当前系统时间 - 最后一帧的时间
        timeTaken = curTime - oldTime;

        //如果完成目前帧率的时间小于理论时间
        if (timeTaken < theDeltaTime) {
        }

        //预约下一次帧执行时间表
        oldTime = Time.realtimeSinceStartup;
    }
}
