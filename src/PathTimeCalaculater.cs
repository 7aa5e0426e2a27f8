/*
 * Finds where a straight path crosses a fixed diamond centred on (640, 1278) with corners 64 units
 * away, and gives those points as fractions of the path. CalcPathPercent first rejects paths whose
 * bounding box misses the diamond's box. It then walks the four edges, collecting proper crossings
 * from a straddle test and GetPoint, plus corners lying strictly inside the path. Fractions are
 * measured along x, or along y when the path is vertical.
 */
using UnityEngine;

public class PathTimeCalaculater
{
    public const int MIN_X = 576;
    public const int MAX_X = 704;
    public const int MIN_Y = 1214;
    public const int MAX_Y = 1342;
    
    public const int MID_X = 640;
    public const int MID_Y = 1278;

    const int LINE_COUNT = 4;
    //菱形的4个顶点
    //右，下，左，上
    public static Vector2 [] vertexs = new Vector2[LINE_COUNT]
    {
        new Vector2(MAX_X,MID_Y),new Vector2(MID_X,MIN_Y), new Vector2(MIN_X,MID_Y), new Vector2(MID_X,MAX_Y)
    };

    //4条线的始点
    static int[] startPoints = new int[LINE_COUNT] { 0, 1, 2, 3 };
    //结束点
    static int[] endPoints = new int[LINE_COUNT] { 1, 2, 3, 0 };

    public static float[] CalcPathPercent(int s1x,int s1y,int e2x,int e2y)
    {
        // Unused slots stay 1, so a path that misses the diamond returns 1, 1, 1, and the third
        // slot is 1 in every case.
        float[] result = new float[3]
        {
            1,1,1
        };
        Vector2 v1 = new Vector2(s1x, s1y);
        Vector2 v2 = new Vector2(e2x, e2y);

        if (!AreaCheck(v1,v2))
        {
            return result;
        }

        Vector2[] crossPoints = new Vector2[2];
        int crossCount = 0;
        for (int i = 0; i < LINE_COUNT; i++)
        {
            // Edge i runs from vertex i to vertex (i+1) mod 4, and each corner starts exactly one
            // edge, so the corner test below sees each corner once.
            Vector2 vp = vertexs[startPoints[i]];
            Vector2 vq = vertexs[endPoints[i]];
            Vector2 v = vp - v1;
            Vector2 v3 = vp - v2;
            Vector2 v4 = v1 - vp;
            Vector2 v5 = v1 - vq;
            Vector2 v6 = v2 - v1;
            Vector2 v7 = vq - vp;

            // The tests are strict, so a path that only touches an edge at an end point is not
            // counted here; a corner on the path is caught by isPointOnLine instead.
            if (CrossCheck(v, v3, v4, v5, v6, v7))
            {
                crossPoints[crossCount++] = GetPoint(v1, v2, vertexs[startPoints[i]], vertexs[endPoints[i]]);
                if (crossCount >= 2)
                {
                    break;
                }
            }
            else if(isPointOnLine(vp,v1,v2))
            {
                crossPoints[crossCount++] = vp;
            }
        }

        switch(crossCount)
        {
            // From the centre (640,1278) to (720,1278) the only hit is the right corner
            // (704,1278), so result[0] = (704 - 640) / 80 = 0.8.
            case 1:
                if(v1.x != v2.x)
                {
                    result[0] = (crossPoints[0].x - v1.x) / (v2.x - v1.x);
                }
                else
                {
                    result[0] = (crossPoints[0].y - v1.y) / (v2.y - v1.y);
                }
                result[1] = 1;
                result[2] = 1;
                break;
            case 2:
                // The nearer point goes first. From (560,1278) to (720,1278) the path meets the
                // left and right corners, giving 16/160 = 0.1 and 144/160 = 0.9.
                if(v1.x != v2.x)
                {
                    float tmp = 1 / (v2.x - v1.x);
                    if (Mathf.Abs(crossPoints[0].x - v1.x) < Mathf.Abs(crossPoints[1].x - v1.x))
                    {
                        result[0] = (crossPoints[0].x - v1.x) * tmp;
                        result[1] = (crossPoints[1].x - v1.x) * tmp;
                    }
                    else
                    {
                        result[0] = (crossPoints[1].x - v1.x) * tmp;
                        result[1] = (crossPoints[0].x - v1.x) * tmp;
                    }
                }
                else
                {
                    float tmp = 1 / (v2.y - v1.y);
                    if (Mathf.Abs(crossPoints[0].y - v1.y) < Mathf.Abs(crossPoints[1].y - v1.y))
                    {
                        result[0] = (crossPoints[0].y - v1.y) * tmp;
                        result[1] = (crossPoints[1].y - v1.y) * tmp;
                    }
                    else
                    {
                        result[0] = (crossPoints[1].y - v1.y) * tmp;
                        result[1] = (crossPoints[0].y - v1.y) * tmp;
                    }
                }
                result[2] = 1;
                break;
            default:
                break;
        }

        return result;
    }

    //线段合法性预检查
    //线段的最小最大包围盒与菱形最小最大包围盒相交性检查
    static bool AreaCheck(Vector2 p1,Vector2 p2)
    {
        // Strict inequalities against the box 576..704 by 1214..1342, so a path that only reaches
        // the box's border is rejected.
        return (Mathf.Min(p1.x, p2.x) < MAX_X && Mathf.Max(p1.x, p2.x) > MIN_X && Mathf.Min(p1.y, p2.y) < MAX_Y && Mathf.Max(p1.y, p2.y) > MIN_Y);
    }

    static bool isPointOnLine(Vector2 p,Vector2 p1,Vector2 p2)
    {
        return VectorCross(p - p1,p - p2) == 0 && InArea(p, Mathf.Min(p1.x, p2.x), Mathf.Max(p1.x, p2.x), Mathf.Min(p1.y, p2.y), Mathf.Max(p1.y, p2.y));
    }

    static bool InArea(Vector2 p, float left,float right,float top,float bottom)
    {
        // Strict bounds, so a point equal to a segment end does not count as on the line. The
        // point is already on the line, so a vertical segment is measured along y, any other
        // along x.
        return left == right ? p.y > top && p.y < bottom : p.x > left && p.x < right;
    }

    //直线 v1 ~ v2 和直线 v3 ~ v4 跨立检查
    //同一个矢量1和矢量2 叉积必小于0
    static bool CrossCheck(Vector2 v1,Vector2 v2,Vector2 v3,Vector2 v4,Vector2 vp,Vector2 vq)
    {
        // The first product is negative when the path's ends lie on opposite sides of the edge's
        // line. The second is negative when the edge's ends lie on opposite sides of the path's
        // line.
        return CheckAngle(v1,v2,vq) < 0 && CheckAngle(v3,v4,vp) < 0;
    }
    #region quick calc
    /**
    * 1.计算延长线交点坐标
    *
    * @param p1 {x:0,y:0} 延长线点坐标1
    * @param p2 {x:0,y:0} 延长线点坐标2
    * @param q1 {x:0,y:0} 延长线点坐标3
    * @param q2 {x:0,y:0} 延长线点坐标4
    * @returns {point} {x:0,y:0} 交点坐标
    */
    public static Vector2 GetPoint(Vector2 p1, Vector2 p2, Vector2 q1, Vector2 q2)
    {
        double x1 = p1.x, y1 = p1.y, x2 = p2.x, y2 = p2.y, x3 = q1.x, y3 = q1.y, x4 = q2.x, y4 = q2.y;
        var a1 = x2 - x1;
        var b1 = y2 - y1;
        var a2 = x4 - x3;
        var b2 = y4 - y3;
        var c1 = (y2 - y1) * x1 + (x1 - x2) * y1;
        var c2 = (y4 - y3) * x3 + (x3 - x4) * y3;
        // Solves b1*x - a1*y = c1 and b2*x - a2*y = c2 by Cramer's rule. It is called only after
        // the strict straddle test, which rules out parallel lines and so d = 0.
        var d = GetDeterminantValue(a1, b1, a2, b2); //克拉默法则 ,行列式 D=a1b2-a2b1
        var d1 = GetDeterminantValue(a1, c1, a2, c2);
        var d2 = GetDeterminantValue(b1, c1, b2, c2);
        return new Vector2((float)(d1/d), (float)(d2/d));
    }

    static double CheckAngle(Vector2 v1, Vector2 v2, Vector2 v0)
    {
        return VectorCross(v1, v0) * VectorCross(v2, v0);
    }

    static double VectorCross(Vector2 v1,Vector2 v2) { return (double)v1.x * v2.y - (double)v1.y * v2.x; }

    //克拉默法则 行列式
    static double GetDeterminantValue(double a11, double a12, double a21, double a22) { return a11 * a22 - a12 * a21; }
    #endregion
}
