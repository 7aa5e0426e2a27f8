using System;
using System.Collections.Generic;
using UnityEngine;

public class IconData
{
    public string image;
    public bool[] flags;
    public string[] contents;
    public object Data;

    public IconData()
    {
    }

    public IconData(string image, bool[] flags, string[] contents)
    {
        this.image = image;
        this.flags = flags;
        this.contents = contents;
    }

    public IconData(string image, string[] contents)
    {
        this.image = image;
        this.contents = contents;
    }
}

public class Icon : MonoBehaviour
{
    public IconData data;
    public Action<Icon> OnIconClickDelegate;
    public Action<Icon> OnIconPressDelegate;
    public Action<Icon> OnIconRelaseDelegate;

    public void FeedData(IconData data)
    {
        throw new NotImplementedException();
    }
}

public class StandardProgressBar : MonoBehaviour
{
    public event Action<int> onValueChanged;

    public int CurrentCount
    {
        get { throw new NotImplementedException(); }
    }

    public void Init(int min, int max)
    {
        throw new NotImplementedException();
    }
}

public class BuilderFactory
{
    static BuilderFactory _instance;

    public static BuilderFactory Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BuilderFactory();
            }
            return _instance;
        }
    }

    public void Build(UITexture texture, string path)
    {
        throw new NotImplementedException();
    }

    public void Release(UITexture texture)
    {
        throw new NotImplementedException();
    }
}

public class ResRewardsInfo
{
    public enum ResType
    {
        Food,
        Wood,
        Ore,
        Silver
    }

    public class Data
    {
        public ResType rt;
        public int count;
    }
}

public class RewardsCollectionAnimator
{
    static RewardsCollectionAnimator _instance;

    public static RewardsCollectionAnimator Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new RewardsCollectionAnimator();
            }
            return _instance;
        }
    }

    public List<ResRewardsInfo.Data> Ress = new List<ResRewardsInfo.Data>();

    public void CollectResource(bool showAll)
    {
        throw new NotImplementedException();
    }
}
