/*
 * Converts between integer grid coordinates and the numbers of a square spiral that puts 1 at the
 * origin and winds outward ring by ring. Ring k is the square of cells with max(|x|, |y|) = k. It
 * has side 2k+1, holds 8k cells and ends at (2k+1)^2 in the corner (k, k). GetIndex maps a cell to
 * its number, and GetCoordinate inverts it with the same ring arithmetic.
 */
using System;
using UnityEngine;

/// <summary>
/// 渦巻く形式の二次元配列を扱う計算機
/// 渦巻き形式とは　前進しながら時計回りにn回曲がる道を作り、そこに数字を順番に配置したもの
/// 螺旋形式とは　三次元の場合、前進しながら垂直に回る道
///
/// 座標(0,0)が1
/// </summary>
public static class HelixArrayCalaculater
{
    public static int GetIndex(int x, int y)
    {
        var xAbs = Math.Abs(x);
        var yAbs = Math.Abs(y);
        var loopIndex = Math.Max(xAbs, yAbs); //自分がどの例に属しているのか

        var edgeCount = GetEdgeCount(loopIndex); //この列の中で辺が何個あるか
        var boxCount = edgeCount * edgeCount; //この列の中の渦巻きが何個あるか

        // For ring 1 (side 3, box 9) the corner values are 9 at (1,1), 3 at (1,-1), 5 at (-1,-1)
        // and 7 at (-1,1). Each corner sits side-1 numbers before the next.
        var edgeNum4 = boxCount - (edgeCount - 1); //この列の左下から元の値
        var edgeNum3 = edgeNum4 - (edgeCount - 1); //この列の右下から元の値
        var edgeNum2 = edgeNum3 - (edgeCount - 1); //この列の右上から元の値
  
        WorldCoordinate p1 = new WorldCoordinate(loopIndex, loopIndex);
        WorldCoordinate p2 = new WorldCoordinate(-loopIndex, loopIndex);
        WorldCoordinate p3 = new WorldCoordinate(-loopIndex, -loopIndex);
        WorldCoordinate p4 = new WorldCoordinate(loopIndex, -loopIndex);

        if (xAbs == yAbs) //集合A
        {
            //原点
            if (x == 0)
            {
                return 1;//始まりの値
            }
            //集合A1
            if (x > 0 && y > 0)
            {
                return boxCount; //左上から始まる
            }
            //集合A2
            if (x > 0 && y < 0)
            {
                return edgeNum2; //右上から始まる
            }
            //集合A3
            if (x < 0 && y < 0)
            {
                return edgeNum3; //右下から始まる
            }
            //集合A4
            if (x < 0 && y > 0)
            {
                return edgeNum4; //左下から始まる
            }
        }
        else //集合B
        {
            // Edge cells count back from a corner. (1,0) gives 3 - (0 - (-1)) = 2, (0,-1) gives 4,
            // (-1,0) gives 6 and (0,1) gives 8, so ring 1 runs from 2 to 9, starting down the
            // right side.
            if (xAbs > yAbs)
            {
                if (x > 0)
                {
                    return edgeNum2 - (y - p4.Y);//入り口が右上から
                }
                else
                {
                    return edgeNum4 - (p2.Y - y);//入り口が左下から
                }
            }
            else
            {
                if (y > 0)
                {
                    return boxCount - (p1.X - x);//入り口が左上から
                }
                else
                {
                    return edgeNum3 - (x - p3.X);//入り口が右下から
                }
            }
        }

        // When |x| equals |y| and x is not 0, y is not 0 either, so one of the four sign checks
        // above has already returned.
        throw new IndexOutOfRangeException("should not go here.");
    }

    public static WorldCoordinate GetCoordinate(int index)
    {
        var result = new WorldCoordinate();
        var loopIndex = GetLoopIndex(index);
        if (loopIndex == 0)
        {
            return result;
        }

        result = GetResult(index, loopIndex);
        return result;
    }

    public static int GetLoopIndex(int index)
    {
        // Index 10 gives (3.162 - 1) / 2 = 1.08, rounded up to ring 2, which covers 10 to 25.
        // Index 1 gives ring 0.
        float f1 = (Mathf.Sqrt(index) - 1) / 2;
        return Mathf.CeilToInt(f1);
    }

    public static int GetLoopSum(int loopIndex)
    {
        return (2 * loopIndex + 1) * (2 * loopIndex + 1);
    }

    public static int GetEdgeCount(int loopIndex)
    {
        return 2 * loopIndex + 1;
    }

    public static int GetLoopCount(int loopIndex)
    {
        if (loopIndex == 0)
        {
            return 1;
        }
        else
        {
            return loopIndex * 8;
        }
    }

    private static WorldCoordinate GetResult(int index, int loopIndex)
    {
        var result = new WorldCoordinate();
        var loopSum = GetLoopSum(loopIndex - 1);
        var loopNum = index - loopSum;
        var loopCount = GetLoopCount(loopIndex);//この輪の中に、ボックスがいくつある???
        if (loopCount <= 0)
        {
            return new WorldCoordinate();
        }

        // side runs 0 to 3 over the ring's four sides of 2k cells each. It reaches 4 only for the
        // ring's last cell, which shares case 0 and lands on (k, k). Index 2 gives loopNum 1, side
        // 0 and remainder 1, so (1, 0), matching GetIndex.
        int side = (loopNum * 4 / loopCount);//4分したら、ボックスがどの辺にある???
        int dis = (int)(loopCount * 0.25f);//引いていく
        int remainder = loopNum % dis;

        //この4分の1辺の中に0番目だったら、
        switch (side)
        {
            case 0:
            case 4:
                result.X = loopIndex;
                result.Y = loopIndex - remainder;
                break;
            case 1:
                result.X = loopIndex - remainder;
                result.Y = -loopIndex;
                break;
            case 2:
                result.X = -loopIndex;
                result.Y = -loopIndex + remainder;
                break;
            case 3:
                result.X = -loopIndex + remainder;
                result.Y = loopIndex;
                break;
        }
        return result;
    }
}
