/*
 * Evaluates a piecewise curve from points added with AddItem, optionally reshaped by a CRSpline.
 */
using System.Collections;
using UnityEngine;

internal class V2
{
    public float x;
    public float y;

    public V2(float _x, float _y)
    {
        x = _x;
        y = _y;
    }
}

internal class EnvelopeGraph
{
    private CRSpline mSpline;

    private ArrayList mItems = new ArrayList();

    public EnvelopeGraph()
    {
    }

    public void AddItem(Vector2 item)
    {
        mItems.Add(new V2(item.x, item.y));
    }

    public void SetSpline(CRSpline spline)
    {
        mSpline = spline;
    }

    public float  GetValue(float time)
    {
        // Scans consecutive pairs and uses the first whose x range contains time, so points should
        // be added in ascending x. A time outside every range, or a list of fewer than two points,
        // yields 0. When a spline is set, the segment value becomes the spline parameter and the x
        // of the sampled point is returned.
        for (int i = 0; i < mItems.Count-1; i++)
        {
            V2 v1 = mItems[i] as V2;
            V2 v2 = mItems[i+1] as V2;
            if (time >= v1.x && time <= v2.x)
            {
                float outValue = Utils.GraphLerp(v1.x, v2.x, v1.y, v2.y, time);          
                if (mSpline != null)
                {
                    outValue = mSpline.GetInterpolatedSplinePoint(outValue).x;
                }
                
                return outValue;
            }
        }
        return 0;
    }
}
