using UnityEngine;

namespace SimpleMath
{
    public static class CollisonCheck
    {
        //rect - x, y center
        //(radius 만큼 rect 크기 증가를 하고 싷고 또는 rect가 0 일 때, circle == point가 된다)
        //circle - x, y center of circle
        public static bool CircleAndRect(Vector2 circle, float radius, Vector2 rect, Vector2 size)
        {
            //box-circle collision - http://stackoverflow.com/a/1879223
            float circleDistx = circle.x - rect.x;
            float circleDisty = circle.y - rect.y;
            if (circleDistx < 0) circleDistx = -circleDistx;
            if (circleDisty < 0) circleDisty = -circleDisty;

            if (circleDistx > (size.x * 0.5f + radius)) { return false; }
            if (circleDisty > (size.y * 0.5f + radius)) { return false; }

            if (circleDistx <= (size.x * 0.5f)) { return true; }
            if (circleDisty <= (size.y * 0.5f)) { return true; }

            var cornerDistanceSq = (circleDistx - size.x * 0.5f) * (circleDistx - size.x * 0.5f) +
                                 (circleDisty - size.y * 0.5f) * (circleDisty - size.y * 0.5f);

            return (cornerDistanceSq <= radius * radius);
        }

        public static bool CircleAndRect(Vector3 circle, float radius, Vector3 rect, Vector3 size)
        {
            return CircleAndRect(new Vector2(circle.x, circle.y), radius,
                                 new Vector2(rect.x, rect.y), new Vector2(size.x, size.y));
        }

        //circle - x, y center of circle
        //(point == circle --> radius-- 0) 
        public static bool CircleAndPoint(Vector2 circle, float radius, Vector2 point)
        {
            return (circle - point).sqrMagnitude < (radius * radius);
        }

        public static bool CircleAndPoint(Vector3 circle, float radius, Vector3 point)
        {
            return CircleAndPoint(new Vector2(circle.x, circle.y), radius,
                                  new Vector2(point.x, point.y));
        }

        //x, y center of circle
        public static bool CircleAndCircle(Vector2 circleA, float radiusA, Vector2 circleB, float radiusB)
        {
            return (circleA - circleB).sqrMagnitude < (radiusA + radiusB) * (radiusA + radiusB);
        }

        public static bool CircleAndCircle(Vector3 circleA, float radiusA, Vector3 circleB, float radiusB)
        {
            return CircleAndCircle(new Vector2(circleA.x, circleA.y), radiusA,
                                  new Vector2(circleB.x, circleB.y), radiusB);

        }

        public static bool RectAndRect(Vector2 rectA, Vector2 sizeA, Vector2 rectB, Vector2 sizeB)
        {
            float v = rectA.y - rectB.y;
            if (v < 0) v = -v;
            if ((v * 2f) >= (sizeA.y + sizeB.y)) return false;

            float h = rectA.x - rectB.x;
            if (h < 0) h = -h;
            if ((h * 2f) >= (sizeA.x + sizeB.x)) return false;

            return true;
        }

        public static bool RectAndRect(Vector3 rectA, Vector3 sizeA, Vector3 rectB, Vector3 sizeB)
        {
            return RectAndRect(new Vector2(rectA.x, rectA.y), new Vector2(sizeA.x, sizeA.y),
                new Vector2(rectB.x, rectB.y), new Vector2(sizeB.x, sizeB.y));
        }

        //현재 scale x만 계산함 - y, z도 추가 될 수 있겠지만 x로 계산함
        public static bool PointAndHitbox(Vector3 point, Hitbox hitbox, Transform trans)
        {
            if (hitbox.isSphere)
            {
                Vector3 d = point - hitbox.realCenter(trans);
                float r = hitbox.realSize(trans).x;
                r *= r;

                if (d.sqrMagnitude >= r)
                {
                    return false;
                }

                return true;
            }
            else
            {
                return false;
            }
        }
    }

    //OOP의 상속을 의도하기 위해, hitbox 인스펙터에서는 trigger collider이며 sphere로 고정하여 사용한다.
    //방해물 회피 방법은 현재 한개의 콜라이더에만 사용할 수 있는 정도.
    public static class AvoidanceVector
    {
        //WORLD 사용. trans.position을 non-zero에서 작동하기 위해
        public static Vector3 AheadAndSphere(Vector3 point, Hitbox hitbox, Transform trans)
        {
            if (hitbox.isSphere)
            {
                Vector3 d = point - hitbox.realCenter(trans);
                float r = hitbox.realSize(trans).x;

                if(d.sqrMagnitude >= r * r)
                {
                    return Vector3.zero;  //not colliding between current point and sphere
                }

                return d.normalized * r;
            }
            else
            {
                return Vector3.zero;
            }
        }
    }
}
