/*
 * Tests whether segment p1-p2 crosses segment p3-p4 by finding each crossing's position along both
 * segments, alpha and beta, and requiring both to lie within 0 to 1, endpoints included.
 */
using UnityEngine;

public class MathHelper : MonoBehaviour {

    public static bool LineSegmentIntersection(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
    {
        Vector2 a = p2 - p1;
        Vector2 b = p3 - p4;
        Vector2 c = p1 - p3;

        float alphaNumerator = b.y * c.x - b.x * c.y;
        float alphaDenominator = a.y * b.x - a.x * b.y;
        float betaNumerator = a.x * c.y - a.y * c.x;
        float betaDenominator = alphaDenominator;

        bool doIntersect = true;

        // A zero denominator means the segments are parallel or collinear, which is reported as no
        // intersection.
        if (alphaDenominator == 0 || betaDenominator == 0)
        {
            doIntersect = false;
        }
        else {

            // Compares numerator with denominator instead of dividing, flipping the bounds when
            // the denominator is negative; for denominator 4, numerators 0 to 4 pass, so numerator
            // 2 means alpha 0.5.
            if (alphaDenominator > 0)
            {
                if (alphaNumerator < 0 || alphaNumerator > alphaDenominator)
                {
                    doIntersect = false;
                }
            }
            else if (alphaNumerator > 0 || alphaNumerator < alphaDenominator)
            {
                doIntersect = false;
            }

            if (doIntersect && betaDenominator > 0)
            {
                if (betaNumerator < 0 || betaNumerator > betaDenominator)
                {
                    doIntersect = false;
                }
            }
            else if (betaNumerator > 0 || betaNumerator < betaDenominator)
            {
                doIntersect = false;
            }
        }

        return doIntersect;
    }
}
