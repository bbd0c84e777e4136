/*
 * Gives an object a circle or box hitbox, scaled only by the transform's x scale. It draws the
 * hitbox as a red gizmo when the object is selected. Collide picks one of the SimpleMath overlap
 * checks from the two shapes, using the same Center and Size the gizmo draws.
 */
using UnityEngine;
using System;

public class Actor : MBehaviour
{
    public Hitbox hitbox;
    protected float hitpoint;

    //점이나, 원, 정사각형으로 충돌계산한다

    protected virtual void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        if (hitbox.isSphere)
        {
            Gizmos.DrawWireSphere(transform.position + (hitbox.Center * transform.localScale.x), hitbox.Size.x * transform.localScale.x);
        }
        else
        {
            Gizmos.DrawWireCube(transform.position + (hitbox.Center * transform.localScale.x), hitbox.Size * transform.localScale.x);
        }
    }

    public Vector3 Center { get { return transform.position + (hitbox.Center * transform.localScale.x); } }
    public Vector3 Size { get { return hitbox.Size * transform.localScale.x; } }

    /// <summary>
    /// Circle-against-box always passes the circle first, so a box actor hands the target's circle
    /// to CircleAndRect. Only x and y are compared, so z is ignored.
    /// </summary>
    public bool Collide(Actor target)
    {
        if (hitbox.isSphere)
        {
            if(target.hitbox.isSphere)
                return SimpleMath.CollisonCheck.CircleAndCircle(Center, Size.x, target.Center, target.Size.x);
            else
                return SimpleMath.CollisonCheck.CircleAndRect(Center, Size.x, target.Center, target.Size);
        }
        else
        {
            if(target.hitbox.isSphere)
                return SimpleMath.CollisonCheck.CircleAndRect(target.Center, target.Size.x, Center, Size);
            else
                return SimpleMath.CollisonCheck.RectAndRect(Center, Size, target.Center, target.Size);
        }
    }
}

[Serializable]
public struct Hitbox
{
    /// <summary>
    /// When true, Size.x is the radius and the y and z of Size are not used by any check here.
    /// </summary>
    public bool isSphere;
    public Vector3 Center;
    public Vector3 Size;

    public Vector3 realCenter(Transform t)
    {
        return t.position + (Center * t.localScale.x);
    }

    public Vector3 realSize(Transform t)
    {
        return Size * t.localScale.x;
    }
}
