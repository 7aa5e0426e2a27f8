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

/// <summary>
/// An image with a text; NGUI's click and press reach the delegates.
/// </summary>
public class Icon : MonoBehaviour
{
    public UITexture texture;
    public UILabel label;
    public IconData data;
    public Action<Icon> OnIconClickDelegate;
    public Action<Icon> OnIconPressDelegate;
    public Action<Icon> OnIconRelaseDelegate;

    /// <summary>
    /// Shows the image and the first text.
    /// </summary>
    public void FeedData(IconData data)
    {
        this.data = data;
        BuilderFactory.Instance.Build(texture, data.image);
        label.text = data.contents != null && data.contents.Length > 0 ? data.contents[0] : string.Empty;
    }

    void OnClick()
    {
        if (OnIconClickDelegate != null)
            OnIconClickDelegate(this);
    }

    void OnPress(bool isPressed)
    {
        Action<Icon> handler = isPressed ? OnIconPressDelegate : OnIconRelaseDelegate;
        if (handler != null)
            handler(this);
    }
}

/// <summary>
/// A count slider between min and max that shows the chosen count.
/// </summary>
public class StandardProgressBar : MonoBehaviour
{
    public UILabel countLabel;
    int min;
    int max;
    int current;

    public event Action<int> onValueChanged;

    public int CurrentCount
    {
        get { return current; }
    }

    /// <summary>
    /// Starts at min (at max when max is below min, e.g. 0 when none are owned), without raising
    /// onValueChanged.
    /// </summary>
    public void Init(int min, int max)
    {
        this.min = Mathf.Min(min, max);
        this.max = max;
        current = this.min;
        countLabel.text = current.ToString();
    }

    /// <summary>
    /// What dragging the slider calls: the count within the range, then onValueChanged.
    /// </summary>
    public void SetCount(int count)
    {
        current = Mathf.Clamp(count, min, max);
        countLabel.text = current.ToString();
        if (onValueChanged != null)
            onValueChanged(current);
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

    Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

    /// <summary>
    /// Shows the image at path, loaded once and kept; a missing image is a blank one named by its
    /// path.
    /// </summary>
    public void Build(UITexture texture, string path)
    {
        Texture2D image;
        if (!textures.TryGetValue(path, out image))
        {
            image = Resources.Load<Texture2D>(path) ?? new Texture2D(1, 1) { name = path };
            textures[path] = image;
        }
        texture.mainTexture = image;
    }

    public void Release(UITexture texture)
    {
        texture.mainTexture = null;
    }
}

public class ResRewardsInfo
{
    public enum ResType
    {
        Wood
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
    public List<ResRewardsInfo.Data> Collected = new List<ResRewardsInfo.Data>();

    /// <summary>
    /// Collects the pending rewards: each is logged and kept in Collected, and Ress empties.
    /// </summary>
    public void CollectResource(bool showAll)
    {
        foreach (ResRewardsInfo.Data res in Ress)
        {
            Debug.Log("[Rewards] collected " + res.count + " " + res.rt);
            Collected.Add(res);
        }
        Ress.Clear();
    }
}
