/*
 * Setup data for one tutorial player: model id, shoot, tackle, dribble and pass ratings, start
 * position and an optional id defaulting to -1.
 */
using UnityEngine;

public class PlayerTutorialInfo
{
	/// <summary>
	/// mAiStyle and mFieldPos are not set by the constructor and keep their defaults, AMF for the
	/// field position.
	/// </summary>
	public AiStyle mAiStyle;
	public float mPointShoot = 90.0f;
	public float mPointTackle = 90.0f;
	public float mPointDribble = 90.0f;
	public float mPointPass = 90.0f;	
	public Vector2 mPosition = Vector2.zero;
	public FieldPosition mFieldPos = FieldPosition.AMF;
	public int mModelId = 1;
	public int mPlayerId = -1;
	
	public PlayerTutorialInfo(
		int modelId,
		float pointShoot,
		float pointTackle, 
		float pointDribble, 
		float pointPass,
		Vector2 position,
		int playerId = -1)
	{
		this.mPointShoot = pointShoot;
		this.mPointTackle = pointTackle;
		this.mPointDribble = pointDribble;
		this.mPointPass = pointPass;
		this.mModelId = modelId;
		this.mPosition = position;
		this.mPlayerId = playerId;
	}
}
