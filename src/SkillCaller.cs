/*
 * Plays a named animator state at start and manages one skill effect object placed under this
 * object's parent. PlaySkill first releases any current effect. It then takes a new effect from
 * the pool by name, or loads the prefab from Resources under Prefabs/Skills. Finally it mirrors
 * and positions the effect from the parent player's facing. DestroyEffect releases the current
 * effect in the same way.
 */
using UnityEngine;

public class SkillCaller : MonoBehaviour
{
    public Animator mAnimator;
    public string mSkillName;
    [HideInInspector]
    public GameObject mEffect;

    void Start()
    {
        // A null or empty name skips playing the animator state.
        if (mSkillName != null && !mSkillName.Equals(string.Empty))
            mAnimator.Play(mSkillName);

    }

    void Update()
    {
    }

    public void DestroyEffect() {
        if (mEffect != null)
        {
			if(GameObjectPool.instance != null)
			{
				// An effect the pool does not take back is destroyed instead.
				bool isGetInPool = GameObjectPool.instance.PoolObject(mEffect);
				if(!isGetInPool)
					GameObject.Destroy(mEffect);
			}
			else
			{
				GameObject.Destroy(mEffect);
			}

            mEffect = null;
        }
    }

    public void PlaySkill(string skillName)
    {
        if (mEffect != null)
        {
			if(GameObjectPool.instance != null)
			{
				bool isGetInPool = GameObjectPool.instance.PoolObject(mEffect);
				if(!isGetInPool)
					GameObject.Destroy(mEffect);
			}
			else
			{
				GameObject.Destroy(mEffect);
			}
			
            mEffect = null;
        }

		if(GameObjectPool.instance != null)
		{
			mEffect = GameObjectPool.instance.GetObjectForType(skillName);
			if(mEffect != null)
			{
				// A pooled effect is placed at the parent's origin with its scale reset to one. A
				// freshly loaded effect keeps its prefab scale.
				mEffect.transform.SetParent(transform.parent, false);
				mEffect.transform.localPosition = Vector2.zero;
				mEffect.transform.localScale = Vector3.one;
			}
		}

		if(mEffect == null)
		{
			UnityEngine.Object effectRemote = Resources.Load("Prefabs/Skills/" + skillName, typeof(GameObject));
	        mEffect = Instantiate(effectRemote, Vector3.zero, Quaternion.identity) as GameObject;
	        mEffect.transform.parent = this.gameObject.transform.parent;
	        mEffect.transform.localPosition = new Vector3(0, 0, 0);      
		}
        
        // The parent must carry a BasePlayerScript, because its facing decides the mirroring.
        BasePlayerScript ps = gameObject.transform.parent.GetComponent<BasePlayerScript>();
        if (ps.mFacing == GameDirection.Left)
        {
            mEffect.transform.localScale = new Vector3(-1, 1, 1);
        }

        // Skill_Wall1 sits 1.1 ahead of the player and 0.7 lower, so facing left places it at
        // (-1.1,-0.7,0).
        if(skillName.Equals("Skill_Wall1"))
        {
			float distance = 1.1f;
			float moveDown = -0.7f;
			if (ps.mFacing == GameDirection.Left)
				distance = -distance;
			mEffect.transform.localPosition = new Vector3(distance, moveDown, 0);
        }
    }
}
