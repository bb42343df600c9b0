/*
 * Switches a shot effect off and later releases it. StopAllParticles stops the particle systems
 * and hides the other listed objects. Update then counts mTimeLiveAfterStop seconds before pooling
 * or destroying the object. Reset switches the hidden objects back on so a pooled effect can be
 * reused.
 */
using System.Collections.Generic;
using UnityEngine;


public class ShootEffectController : MonoBehaviour {
    public List<GameObject> mLstParticle;
    public List<GameObject> mLstParticleDestroy;
    public List<GameObject> mLstSprite;
    public GameObject mGoDirectionFlip;
    bool mStop;
    float mCountTime;
    public float mTimeLiveAfterStop = 4;
	// Use this for initialization
    void Start()
    {
	
	}

    public void StopAllParticles()
    {
        mStop = true;
        foreach (var go in mLstParticle)
        {
            var particle = go.GetComponent<ParticleSystem>();
            if (particle != null)
            {
                // Reset does not restart these stopped systems; it only switches
                // mLstParticleDestroy and mLstSprite back on.
                particle.Stop();
            }
        }

        foreach (var go in mLstParticleDestroy)
        {
            go.SetActive(false);
        }

        foreach (var go in mLstSprite)
        {
            go.SetActive(false);
        }
    }

    public void Reset()
    {
        mStop = false;
        mCountTime = 0;
        foreach (var go in mLstParticleDestroy)
        {
            go.SetActive(true);
        }
        foreach (var go in mLstSprite)
        {
            go.SetActive(true);
        }
    }

    public void SetFlyDirection(GameDirection direction)
    {
        if(mGoDirectionFlip != null)
        {
            // Right leaves the flip object unrotated; every other direction turns it 180 degrees
            // about z.
            if(direction == GameDirection.Right)
            {
                mGoDirectionFlip.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
            }
            else
            {
                mGoDirectionFlip.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
            }
        }
    }

	// Update is called once per frame
	void Update () 
    {
        if (mStop)
        {
            mCountTime += Time.deltaTime;
            // With the default of 4, the effect is released on the first frame more than 4 seconds
            // after stopping.
            if (mCountTime > mTimeLiveAfterStop)
            {
                DestroyMe(true);
            }
        }
	}

    void DestroyMe(bool reused = false)
    {
        if (reused)
        {
            // With no pool, or when the pool does not accept the object, it is destroyed instead.
            if(GameObjectPool.instance == null)
            {
                Destroy(this.gameObject);
                return;
            }
            bool isPooled = GameObjectPool.instance.PoolObject(this.gameObject);
            if (!isPooled)
            {
                Destroy(this.gameObject);
            }                
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
}
