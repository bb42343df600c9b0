/*
 * Moves the object in local space at vX, vY units per second, scaled by frame time.
 */
using UnityEngine.UI;
using UnityEngine;

public class MoveScript : MonoBehaviour
{
    Transform mTransform;
    public float vX = 1;
    public float vY = 1;

    void Start ()
    {
        mTransform = transform;
    }


    void Update ()
    {
        float x = Time.deltaTime * vX;
        float y = Time.deltaTime * vY;
        // Vector2 round-trip sets local z to 0.
        Vector2 pos = mTransform.localPosition;
        pos += new Vector2(x, y);
        mTransform.localPosition = pos;
    }
}
