using UnityEngine;

/**
 * Base class of all player ability
 * 
 * NOTE:
 *  - mAbilityId: 
 *     1: Fire Burn ability
 * 
 */
public abstract class BaseAbility {

	public const int ABILITY_FIRE_BURN = 1;

	public GameObject mGoPlayer;
	public GameObject mGoOpponent;

	// Is ability has finish
	public int mAbilityId = -1;
	/// <summary>
	/// Set once the ability has finished; stays true after that, as no code here clears it.
	/// </summary>
	public bool mDone = false;

	public BaseAbility( GameObject goPlayer ) {
		mGoPlayer	= goPlayer;
	}

	public virtual void ForceDone() {
		mDone = true;
	}

	public virtual void Done() {
		mDone = true;
	}

	/// <summary>
	/// Runs one step of the ability; deltaTime is the seconds elapsed since the previous step.
	/// </summary>
	public abstract void PerformAbility( float deltaTime );
}
