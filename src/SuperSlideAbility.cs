/*
 * Runs a skill slide tackle with the same timing as the normal slide, but always aimed at the
 * given opponent and at full slide speed. When preparation ends it fixes the angle and facing. It
 * also plays a sound and spawns a pooled effect chosen by slideType. The effect is placed under
 * the football object and set to follow the performer at an offset. On every slide frame where the
 * opponent holds the ball within 2.6 of the performer, the opponent performs a stun fall.
 */
using UnityEngine;
using weldarel;

public class SuperSlideAbility : BaseAbility
{
	private const int STATE_START = 1;
	private const int STATE_PREPARE= 2;
	private const int STATE_SLIDING= 3;
	private const int STATE_SLOW_DOWN= 4;
	private const int STATE_STAND_UP = 5;

	private const float TIME_PREPARE = 0.1f;
	private const float TIME_SLIDING = 0.5f;
	private const float TIME_SLOW_DOWN = 0.4f;
	private const float TIME_STAND_UP = 1f;

	private int mSubState = STATE_START;
	private float mSlideTime;
	private float mAngleSlide;
	private float mCountTime;
	private PlayerScript mPsPerformer;
	private FieldPlayerAI mAiPerformer;
	private int mSlideType = -1;
 
	public SuperSlideAbility(GameObject goPlayer, GameObject goOpponent, int slideType): base(goPlayer)
    {
        this.mGoOpponent = goOpponent;
        mSubState = STATE_START;
		mSlideType = slideType;
        mPsPerformer = mGoPlayer.GetComponent<PlayerScript>();
        mAiPerformer = mGoPlayer.GetComponent<FieldPlayerAI>();
	}
	
    public override void PerformAbility(float deltaTime)
    {
        // The step is passed to the AI before the switch runs, so the AI sees the step about to
        // run this frame.
        mAiPerformer.mAbilityState = mSubState;

        switch (mSubState)
        {
			case STATE_START:
	            mPsPerformer.AniSlide();
	            mSubState = STATE_PREPARE;
			break;
	        case STATE_PREPARE:
				//Chuẩn bị để xác định góc trượt
				mCountTime+= deltaTime;
				if(mCountTime > TIME_PREPARE)
				{
					mSubState = STATE_SLIDING;
					mCountTime = 0;
					
					// Tính góc slide
					Vector2 posOpponent = mGoOpponent.GetComponent<BasePlayerScript>().GetCurrentPosition();
					Vector2 posPerformer = mGoPlayer.GetComponent<BasePlayerScript>().GetCurrentPosition();
       				Vector2 diff = posOpponent - posPerformer;
	        		// The angle is measured from the performer to the opponent, in radians. For
	        		// example, an opponent straight above gives about 1.571.
	        		mAngleSlide = Mathf.Atan2(diff.y, diff.x);
					
				    if (posOpponent.x > posPerformer.x)
				        mPsPerformer.FaceRight();
				    else
				        mPsPerformer.FaceLeft();
					
					//Tao effect
					string effectName = string.Empty;
					string effectPath = string.Empty;
					float moveForward = 1f;
					float moveUp = 0f;
					switch(mSlideType)
					{
						case Skill.SLIDE_BIG_FOOT:
							GGSoundManager.getInstance().playSFX("slide_hard");
							effectName = "Skill_Bigfoot";
							effectPath = "Prefabs/Skills/Skill_bigfeet/bigfoot/Skill_Bigfoot";
							moveForward = 1f;
							break;
						case Skill.SLIDE_MEGA_KICK:
							GGSoundManager.getInstance().playSFX("slide_mega_kick");
							effectName = "Skill_Multi_kicks";
							effectPath = "Prefabs/Skills/Skill_bigfeet/Voanhcuoc/Skill_Multi_kicks";
							moveForward = 1f;
							break;
						case Skill.SLIDE_FIRE_SWIPE:
							GGSoundManager.getInstance().playSFX("slide_hard");
							effectName = "Skill_Sweep_Slide";
							effectPath = "Prefabs/Skills/Skill_bigfeet/Slideup/Skill_Sweep_Slide";
							moveForward = 1f;
							moveUp = -0.5f;
							break;
						case Skill.SLIDE_WOLF_DASH:
							GGSoundManager.getInstance().playSFX("slide_wolf");
							effectName = "Skill_SlideWolf";
							effectPath = "Prefabs/Skills/Dri_wolf/Skill_SlideWolf";
							moveForward = 1f;
							moveUp = -0.5f;
							break;
					}
					
					// The pool is keyed by the skill name held in effectName. The prefab path is
					// used only to create a new pool on a miss.
					GameObject goEffect = GameObjectPool.instance.GetObjectForType(effectName);
					// On a miss, a pool is created from the prefab path, and it supplies the
					// effect.
					if(goEffect == null)
					{
						goEffect = GameObjectPool.instance.CreateAndInitPoolForNotYetCachedObject(effectPath);
					}
					// Passing false keeps the effect's local transform values under the football
					// object.
					goEffect.transform.SetParent(MatchSceneScript.Instance.mGoFootball.transform, false);
					
					// Facing left mirrors both the follow offset and the scale on x. For example,
					// a fire swipe while facing left follows at (-1,-0.5) with scale (-1,1,1).
					float finalForward = moveForward;
					float scaleX = 1f;
					if (mPsPerformer.mFacing == GameDirection.Left)
					{
						finalForward = -moveForward;
						scaleX = -1f;
					}
					
					goEffect.GetComponent<MasterFollower>().SetMaster(mPsPerformer.gameObject, new Vector2(finalForward, moveUp));
					goEffect.transform.localScale = new Vector3(scaleX, 1f, 1);
				}
			break;
			case STATE_SLIDING:
	            Vector2 pos = mPsPerformer.GetCurrentPosition();
	            // This slide uses the full slide speed, where the normal slide uses 90% of it.
	            float speed = mPsPerformer.mSlideSpeed;
	            float dist = speed * deltaTime;
				
				float angle = mAngleSlide;
				float xMove = Mathf.Cos(angle) * dist;
				float yMove = Mathf.Sin(angle) * dist; 
				
				Vector2 targetPos = new Vector2(pos.x + xMove, pos.y + yMove);
				mPsPerformer.SetPlayerPosition(targetPos);
				
				//Check care hit
				PlayerScript psOpponent = mGoOpponent.GetComponent<PlayerScript>();
				FieldPlayerAI aiOpponent = mGoOpponent.GetComponent<FieldPlayerAI>();

				Vector2 center = psOpponent.GetCurrentPosition();

				// The range check uses pos, the position from before this frame's move.
				if(psOpponent.IsHasBall())
				{
					float distToSlider = Vector2.Distance(center, pos);
					float distOrange = 2.6f;
					// No flag limits this to one call, so it runs again on each later frame while
					// the opponent still holds the ball in range.
					if(distToSlider < distOrange)
					{
						// The stun fall moves the opponent 4 to 6 along the performer's facing.
						float xMoveNaturalFall = Random.Range(4f, 6f);
						aiOpponent.PerformFallStun(xMoveNaturalFall, mPsPerformer.mFacing);
					}
				}
				
				
				mCountTime+= deltaTime;
				if(mCountTime > TIME_SLIDING)
				{
					mSubState = STATE_SLOW_DOWN;
					mCountTime = 0;
				}
			break;
			case STATE_SLOW_DOWN:
				mCountTime+= deltaTime;
				if(mCountTime > TIME_SLOW_DOWN)
				{
					mSubState = STATE_STAND_UP;
					mPsPerformer.AniStandUpFromBack();
					mCountTime = 0;
				}
			break;
			case STATE_STAND_UP:
				mCountTime+= deltaTime;
				if(mCountTime > TIME_STAND_UP)
				{
		            mPsPerformer.AniIdle();
					// The performer goes idle before Done, and the count is reset afterward.
					Done();
					mCountTime = 0;
				}
			break;
		}
	}

    public override void Done()
    {
        base.Done();
    }
}
