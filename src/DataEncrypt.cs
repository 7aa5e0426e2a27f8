/*
 * Keeps an integer in memory offset by a random seed from 0 to 999, redrawn on each set; reading
 * subtracts the seed. For example, setting 5 with seed 300 stores 305 and reads back 5.
 */
using UnityEngine;
using System;


public class SecureInt {
    private int mValue = 0;
    private int mSeed = 0;
    public int val {
        get {
            return mValue - mSeed;
        }
        set {
            mSeed = UnityEngine.Random.Range (0, 1000);
            mValue = value + mSeed;
        }
    }
}

public class SecureUInt {
    private uint mValue = 0;
    private int mSeed = 0;
    public uint val {
        get {
            return mValue - (uint)mSeed;
        }
        set {
            mSeed = UnityEngine.Random.Range (0, 1000);
            mValue = value + (uint)mSeed;
        }
    }
}
