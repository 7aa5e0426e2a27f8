/*
 * Creates scene points that act as an effect target at an arbitrary position. On first use, a
 * template object carrying this component is made and kept in a static field. Each point is
 * spawned from that template through PrefabManagerEx, parented to the template unless a parent is
 * given, and released through Destory. GetDummyPoint returns the point's own transform for any
 * key.
 */
using UnityEngine;

public class DummyPoint : MonoBehaviour, IVfxTarget
{
    public static DummyPoint Template = null;

    public static DummyPoint Create(Vector3 position, Transform parent = null)
    {
        if(Template == null)
        {
            Template = new GameObject()
            {
                name = "DummyTemplate",
                transform =
                {
                    position = Vector3.zero
                }
            }.AddComponent<DummyPoint>();
        }

        if(parent == null)
        {
            parent = Template.transform;
        }

        GameObject dummyPointObj = PrefabManagerEx.Instance.Spawn(Template.gameObject, parent);
        dummyPointObj.transform.position = position;

        return dummyPointObj.GetComponent<DummyPoint>();
    }

    public static void Destory(DummyPoint point)
    {
        if(point == null)
        {
            return;
        }
        
        PrefabManagerEx.Instance.Destroy(point.gameObject);
    }

    public Transform GetDummyPoint(string key)
    {
        return transform;
    }

    Transform IVfxTarget.transform { get { return transform; } }
}
