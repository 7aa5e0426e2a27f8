/*
 * Builds a Catmull-Rom curve through points added in order and samples it with one global
 * parameter t. Each added point is wrapped in a V3 and appended to the untyped list vp, and
 * delta_t is reset to one over the point count. GetInterpolatedSplinePoint turns t into a segment
 * index and a local fraction, then passes four neighbouring points to Eq.
 */
using UnityEngine;
using System.Collections;

//存储Vector3以便添加到ArrayList中。
public class V3
{
    public Vector3 d;

    //ctor
    public V3(Vector3 v)
    {
        d = v;
    }
}

//-----------------------------------------------------------------
public class CRSpline
{
    //存储点数。
    //此类可计算出通过这些点的样条线。
    public ArrayList vp = new ArrayList();
    private float delta_t = 0.0f;

    //---------------------------------------------------------------------
    //ctor
    public CRSpline()
    {
        delta_t = 0f;
    }


    //---------------------------------------------------------------------
    //应返回t次Catmull-Rom 立方式。
    Vector3 Eq(float t, Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4)
    {
        // At t = 0 the weights are b1=0, b2=1, b3=0, b4=0, so the result is exactly p2. At t = 1
        // they are 0, 0, 1, 0, giving p3, so consecutive segments join end to end.
        float t1 = t * t;
        float t2 = t1 * t;

        float b1 = .5f * ((-t2 + (2.0f * t1)) - t);
        float b2 = .5f * ((3.0f * t2) - (5.0f * t1) + 2.0f);
        float b3 = .5f * ((-3.0f * t2) + (4.0f * t1) + t);
        float b4 = .5f * (t2 - t1);

        return (p1 * b1 + p2 * b2 + p3 * b3 + p4 * b4);
    }


    //---------------------------------------------------------------------
    //样条线不会在第一个点处开始。请将第一个点添加两次。
    public void AddSplinePoint(Vector3 v)
    {
        vp.Add(new V3(v));   //store the new OBJECT
        delta_t = 1f / vp.Count;
    }

    //---------------------------------------------------------------------
    public Vector3 GetInterpolatedSplinePoint(float t)
    {
        //跳过第一个和最后一个点
        int p0, p1, p2, p3;

        // With 4 points delta_t is 0.25, so t = 0.3 gives p1 = 1, p0 = 0, p2 = 2, p3 = 3 and lt =
        // (0.3 - 0.25) / 0.25 = 0.2. Every index is clamped into 0..Count-1, so near either end
        // the same point is reused as a neighbour.
        p1 = (int)(t / delta_t);
        p0 = p1 - 1;
        if (p0 < 0)
            p0 = 0;
        else if (p0 >= vp.Count - 1)
            p0 = vp.Count - 1;

        if (p1 < 0)
            p1 = 0;
        else if (p1 >= vp.Count - 1)
            p1 = vp.Count - 1;

        p2 = p1 + 1;
        if (p2 < 0)
            p2 = 0;
        else if (p2 >= vp.Count - 1)
            p2 = vp.Count - 1;

        p3 = p1 + 2;
        if (p3 < 0)
            p3 = 0;
        else if (p3 >= vp.Count - 1)
            p3 = vp.Count - 1;

        //获取局部 t 变化量。以 p1 开始，以 p2 结束  
        float lt = (t - delta_t * p1) / delta_t;

        //求交点
        return Eq(lt, ((V3)vp[p0]).d, ((V3)vp[p1]).d, ((V3)vp[p2]).d, ((V3)vp[p3]).d);
    }

    //---------------------------------------------------------------------
    //返回添加的项目的数量。 Catmull-Rom将第一个和最后一个项目丢弃，因为它需要两个值在点之前，并且两个在那之后。
    public int GetNumPoints()
    {
        return vp.Count;
    }


    //---------------------------------------------------------------------
    //返回指定控制点（向量）。
    public Vector3 GetNthPoint(int n)
    {
        return ((V3)vp[n]).d;
    }

}    //end CRSpline
