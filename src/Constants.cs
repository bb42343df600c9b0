/*
 * Groups shared game values: sizes, tag and sound name strings, field timings and camera sizes. It
 * also has static getters for skill chances that choose a value by StaticData.mAiStupidMode.
 */
using UnityEngine;

public class Constants {



    public const float PLAYER_HEIGHT = 1.3f;
    public const float CAVE_HEIGHT = 6;
    public const float CAVE_WIDTH = 4;
 

	public const string TAG_GOAL_KEEPER = "FbGoalKeeper";
	public const string TAG_FIELD_PLAYER = "FbPlayer";
	public const string TAG_BALL_SHADOW = "BallShadow";
	public const string TAG_BALL = "Ball";
	public const string TAG_PLAYER_SHADOW = "PlayerShadow";



	public const float MAX_POINT_PLAYER = 810;

	/// <summary>
	/// Static and writable, unlike the constants around it, so its value can change while the game
	/// runs.
	/// </summary>
	public static float RatioPlayer = 1f;

	/// <summary>
	/// Private, so these are read only through the getters below.
	/// </summary>
	private const int PERCENT_AI_MAKE_SHOOT_SKILL = 35;
	private const int PERCENT_AI_MAKE_SLIDE_SKILL = 25;
	private const int PERCENT_AI_MAKE_GK_SKILL = 25;

	public const string SOUND_PASS = "kick";
	public const string SOUND_KICK = "pass";
	public const string SOUND_SLIDE = "slide";
	public const string SOUND_CATCH = "catch";
	public const string SOUND_BLOW = "blow";
	public const string SOUND_HIT_FRAME = "post_hit";
	public const string SOUND_SHOT_MISSED = "shot_missed";
	public const string SOUND_SHOT_GOAL = "shot_goal";
	public const string SOUND_FALL = "fall";
	public const string SOUND_FALL_2 = "fall2";
	public const string SOUND_FALL_3 = "fall3";
	public const string SOUND_SKILL_WALL = "skill_wall";
	public const string SOUND_SKILL_SHOOT_FIRE = "skill_fire";
	public const string SOUND_SKILL_SHOOT_ICE = "skill_ice";
	public const string SOUND_SKILL_SHOOT_THUNDER = "skill_lightning";
	public const string SOUND_SKILL_SHOOT_POISON = "skill_poison";
	public const string SOUND_SKILL_BANANA = "skill_banana";
	public const string SOUND_SKILL_CHARGING = "skill_charging";
	public const string SOUND_SLIDE_MEGA_KICK = "slide_mega_kick";
	public const string SOUND_SLIDE_HARD = "slide_hard";
	public const string SOUND_SLIDE_WOLF = "slide_wolf";
	public const string SOUND_AURA = "aura";
	public const string SOUND_EARTH_QUAKE = "earth_quake";
	public const string SOUND_LIGHTNING_STRIKE = "lightning_strike";
	public const string SOUND_TORNADO = "tornado";

	public const string TAG_GK_LEFT_SHOULDER = "Gk_Left_Shoulder";
	public const string TAG_GK_RIGHT_SHOULDER = "Gk_Right_Shoulder";
	public const string TAG_GK_BODY = "Gk_Body";
	public const string TAG_GK_FLY_UP = "Gk_Fly_Up";
	public const string TAG_GK_FLY_DOWN = "Gk_Fly_Down";

	public const string SOUND_WHEEL = "wheel_of_fortune";



	

	/// <summary>
	/// DPad and TEST_BLUE_BIRD are const false, so every branch on them is fixed when the code is
	/// built.
	/// </summary>
	public const bool DPad = false;



	public const float TIME_RUN_ALONG_FIELD = 10f;
	public const float TIME_PASS_ALONG_FIELD = 3.0f;
	public const float TIME_SHOOT_ALONG_FIELD = 2.5f;
    public const bool TEST_BLUE_BIRD = false;

    public const float TIME_PER_HALF = 3f;


	/// <summary>
	/// Both camera sizes are currently 8, so switching between them changes nothing until one is
	/// edited.
	/// </summary>
	public const float CAMERA_DEFAULT = 8f;

	public const float CAMERA_TUTORIAL = 8f;

	public const  string VERSION = "1.0.11";

	public const string NAME_TEAM_CHEAT = "thy3s";

	public const string NAME_DEBUG = "bithit";

	/// <summary>
	/// Returns 35 whichever mode is set.
	/// </summary>
	public static int GetPercentAiMakeShootSkill()
	{
		if (StaticData.mAiStupidMode)
			return PERCENT_AI_MAKE_SHOOT_SKILL;


		return PERCENT_AI_MAKE_SHOOT_SKILL;

	}

	public static int GetPercentAiMakeSlideSkill()
	{
		
		
		if (StaticData.mAiStupidMode)
			return PERCENT_AI_MAKE_SHOOT_SKILL;
		
		
		return PERCENT_AI_MAKE_SLIDE_SKILL;
		
	}

	/// <summary>
	/// Returns 25 whichever mode is set.
	/// </summary>
	public static int GetPercentAiMakeGoalKeeperSkill()
	{
		if (StaticData.mAiStupidMode)
			return PERCENT_AI_MAKE_GK_SKILL;
		
		
		return PERCENT_AI_MAKE_GK_SKILL;
		
	}

	/// <summary>
	/// Stupid mode raises this chance from 50 to 60.
	/// </summary>
	public static int GetPercentTestPlayerMakeShootSkill()
	{

		if (StaticData.mAiStupidMode)
			return 60;


		return 50;
	}

	/// <summary>
	/// Stupid mode raises this chance from 60 to 70.
	/// </summary>
	public static int GetPercentTestPlayerMakeSlideSkill()
	{
		
		
		if (StaticData.mAiStupidMode)
			return 70;
		
		
		return 60;
		
	}
}
