/*
 * Spins its object about the z axis at mSpinRound full turns per second.
 */
using UnityEngine;

public class SpinUpdater : MonoBehaviour
{
    public int mSpinRound = 3;
    float mSpinSpeed = 10;
    private float mCurrent;

    Transform mTransform;
    void Start()
    {
        mTransform = transform;
        // The speed is computed once in Start, so later changes to mSpinRound have no effect; 3
        // turns give 1080 degrees per second.
        mSpinSpeed = mSpinRound * 360; //degree
    }

    // Update is called once per frame
    void Update()
    {
        mCurrent += mSpinSpeed * Time.deltaTime;
        mTransform.localRotation = Quaternion.Euler(0f, 0f, mCurrent);
    }
}
