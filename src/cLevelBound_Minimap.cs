/*
 * Treats this object's position and m_BottomRight as opposite corners of a rectangle, and turns a
 * point into its offset from the centre divided by the size, about -0.5 to 0.5 inside. With
 * corners (0,0) and (10,-10) and the point (5,-10), the centre is (5,-5) and the result is
 * (0,0.5), so y grows downward.
 */
using UnityEngine;

public class cLevelBound_Minimap : MonoBehaviour {
    
    public Transform m_BottomRight;

    public Vector2 GetWeights()
    {
        Vector2 size = (Vector2) (m_BottomRight.position - transform.position);
        Vector2 position = (Vector2) transform.position + size * 0.5f;
        return (cCamera.mCurrentTransformPosition_AsVector2 - position) / size;
    }

    public Vector2 GetWeights(Vector2 posIn)
    {
        Vector2 size = (Vector2) (m_BottomRight.position - transform.position);
        Vector2 position = (Vector2) transform.position + size * 0.5f;
        return (posIn - position) / size;
    }

    public void OnDrawGizmos()
    {
        if (m_BottomRight == null) {
            return;
        }

        Vector2 size = (Vector2) (m_BottomRight.position - transform.position);
        Vector2 position = (Vector2) transform.position + size * 0.5f;

        // The size can be negative, so it is made positive before drawing the box.
        size = new Vector2(Mathf.Abs(size.x),Mathf.Abs(size.y));

        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(position, size);
    }
}
