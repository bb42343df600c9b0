/*
 * In Start, snaps the object to its parent's origin if its local x or y is more than 0.02 away,
 * then logs a warning every frame after that.
 */
using UnityEngine;

public class ForceZeroPosition : MonoBehaviour
{



    bool isOk = true;

	// Use this for initialization
	void Start ()
    {
        Vector3 localPos = this.transform.localPosition;

        float x = Mathf.Abs( localPos.x);
        float y = Mathf.Abs(localPos.y);

        if( x > 0.02f || y > 0.02f)
        {
            this.isOk = false;
            // The Vector2 becomes a Vector3 with z = 0, so local z is reset as well.
            this.transform.localPosition = new Vector2(0, 0);
        }

	}

    private void Update()
    {
        if( isOk == false)
        {
            Debug.Log("====== Game Object " + this.gameObject.name + "  : is not at zero pos");
        }
    }
}
