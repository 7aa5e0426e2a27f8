/*
 * Extends the sprite view for dragons. After loading it plays the effects listed in its
 * DragonViewData, and it offers tinting, fading and a kingdom-map orientation through the main
 * renderer's _Color and transform.
 */
using UnityEngine;

public class DragonView : SpriteView
{
    protected override void OnLoad()
    {
        base.OnLoad();

        DragonViewData dragonViewData = ViewData as DragonViewData;
        if(dragonViewData != null)
        {
            if(dragonViewData.vfxs != null)
            {
                for(int i = 0; i < dragonViewData.vfxs.Length; i++)
                {
                    PlayVfx(dragonViewData.vfxs[i]);
                }
            }
        }
    }

    public void SetColor(Color color)
    {
        DragonViewData dragonData = ViewData as DragonViewData;
        if(dragonData == null)
        {
            return;
        }
        
        // The colour is stored in the view data before the renderer check, so it is kept even when
        // nothing is drawn yet. SetAlpha only changes the material.
        dragonData.color = color;

        if(MainRenderer == null)
        {
            return;
        }
        
        MainRenderer.material.SetColor("_Color", color);
    }

    public void SetAlpha(float alpha)
    {
        DragonViewData dragonData = ViewData as DragonViewData;
        if (dragonData == null)
        {
            return;
        }
        if(MainRenderer == null)
        {
            return;
        }
        Color c = MainRenderer.material.GetColor("_Color");
        c.a = alpha;
        MainRenderer.material.SetColor("_Color", c);
    }


    public void RotateInKingdom(Vector3 dir)
    {
        if(GameObject!=null)
        {
            GameObject.transform.rotation = Quaternion.identity;
            // Resets the rotation, then tilts 30 degrees about world X around the view's position;
            // this gives the plane the heading is measured in.
            GameObject.transform.RotateAround(transform.position, Vector3.right, -30);

            Plane plane = new Plane(GameObject.transform.up, GameObject.transform.position);
            float distance;
            Ray ray = new Ray(GameObject.transform.position + dir, Vector3.back);
            Vector3 target = default(Vector3);
            // Projects position+dir onto the tilted plane along world Z. The backward ray is tried
            // first, and the forward ray is used if it misses.
            if (!plane.Raycast(ray, out distance))
            {
                Ray r = new Ray(GameObject.transform.position + dir, Vector3.forward);
                plane.Raycast(r, out distance);
                target = r.GetPoint(distance);
            }
            else
            {
                target = ray.GetPoint(distance);
            }
            GameObject.transform.LookAt(target, GameObject.transform.up);
        }
    }

    /// <summary>
    /// Left empty, so SkillEffectPlayer's faceTarget turn does nothing for dragons.
    /// </summary>
    public override void FaceTo(Transform target)
    {
    }
}
