/*
 * Defines integer ids for skills, skin colours and clothes colours, with static helpers that split
 * a skill id list into shoot, slide, dribble and goalkeeper groups and pick random ids. Each
 * GetListSkill method walks the input once and copies the ids its private predicate accepts into a
 * new list. The random pickers build a fixed list and index it through Utils.GetRandomInt; the
 * dribble and goalkeeper pickers return their single id. All members are const or static, so no
 * state is shared.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Skill ids. Effect shots 18 to 33 count as shoot skills by range, so new effect ids must stay
/// inside that range.
/// </summary>
public class Skill {

	/// <summary>
	/// Ids 1 to 17 mix every group; the group of each id is set only by the predicates below, not
	/// by its value.
	/// </summary>
	public const int SHOOT_FIRE = 1;
	public const int SHOOT_ICE = 2;
	public const int SHOOT_LIGHTNING = 3;
	public const int SHOOT_POISON = 4;
	public const int SLIDE_FIRE = 5;
	public const int DASH_FIRE = 6;
	public const int GK_WALL = 7;
	public const int SHOOT_ZIG_ZAG = 8;
	public const int SHOOT_EARTH_QUAKE = 9;
	public const int SHOOT_AIR_RIP = 10;
	public const int SHOOT_BANANA = 11;
	public const int SHOOT_ILLUSION = 12;
	public const int SHOOT_LIGHT_RAISE = 13;
	public const int SLIDE_BIG_FOOT = 14;
	public const int SLIDE_MEGA_KICK = 15;
	public const int SLIDE_FIRE_SWIPE = 16;
	public const int SLIDE_WOLF_DASH = 17;

	/// <summary>
	/// An id added after 33 falls outside the range test and joins no group until the predicates
	/// change.
	/// </summary>
	public const int SHOOT_EFFECT_DARK_BUBBLE = 18;
	public const int SHOOT_EFFECT_SAW_DISK = 19;
	public const int SHOOT_EFFECT_BLACK_HOLE = 20;
	public const int SHOOT_EFFECT_FLASH_BEAM = 21;
	public const int SHOOT_EFFECT_LIGHTNING_BALL = 22;
	public const int SHOOT_EFFECT_RAINBOW = 23;
	public const int SHOOT_EFFECT_DIRT_DIGGER = 24;
	public const int SHOOT_EFFECT_DOUBLE_FIRE = 25;
	public const int SHOOT_EFFECT_ELECTRICITY_TAIL = 26;
	public const int SHOOT_EFFECT_SLASH = 27;
	public const int SHOOT_EFFECT_RING_SPHERE = 28;
	public const int SHOOT_EFFECT_LIGHT_THORN = 29;
	public const int SHOOT_EFFECT_HYPNOTIZE = 30;
	public const int SHOOT_EFFECT_SPACE_THRUSTER = 31;
	public const int SHOOT_EFFECT_LEAVES_STORM = 32;
	public const int SHOOT_EFFECT_FALLING_STARS = 33;
	

	/// <summary>
	/// Ids not listed in any of these checks belong to no group. SLIDE_FIRE counts as neither slide
	/// nor shoot.
	/// </summary>
	private static bool IsSkillShoot(int skillId)
	{
		// Example: 9 matches by name, 25 passes 18 <= 25 <= 33, while 5 and 34 fail every test.
		if (skillId == SHOOT_FIRE || skillId == SHOOT_ICE || skillId == SHOOT_ZIG_ZAG
		    || skillId == SHOOT_EARTH_QUAKE || skillId == SHOOT_AIR_RIP
		    || skillId == SHOOT_BANANA || skillId == SHOOT_ILLUSION || skillId == SHOOT_LIGHT_RAISE
		    || skillId == SHOOT_LIGHTNING || skillId == SHOOT_POISON
		    || (skillId >= SHOOT_EFFECT_DARK_BUBBLE && skillId <= SHOOT_EFFECT_FALLING_STARS))
			return true;
		
		return false;
	}
	
	private static bool IsSkillSlide(int skillId)
	{
		// These four ids, 14 to 17, are the whole slide group; 5 is not among them.
		if (skillId == SLIDE_BIG_FOOT || skillId == SLIDE_FIRE_SWIPE || skillId == SLIDE_WOLF_DASH || skillId == SLIDE_MEGA_KICK) {
			return true;		
		}
		return false;
	}
	
	
	private static bool IsSkillDribble(int skillId)
	{
		// DASH_FIRE (6) is the whole dribble group.
		if (skillId == DASH_FIRE) {
			return true;		
		}
		return false;
	}
	
	private static bool IsSkillGoalKeeper(int skillId)
	{
		// GK_WALL (7) is the whole goalkeeper group.
		if (skillId == GK_WALL) {
			return true;		
		}
		return false;
	}
	
	/// <summary>
	/// Keeps only the shoot skills, in the input order. Duplicates are kept, and an empty input
	/// gives an empty list.
	/// </summary>
	public static List<int> GetListSkillShoot(List<int> lstAllSkill)
	{
		
		List<int> lstShoot = new List<int> ();
		// A null list throws when the loop starts. The four predicates accept disjoint sets, so an
		// id lands in at most one group list.
		foreach (int item in lstAllSkill) {
			if (IsSkillShoot (item)) {
				lstShoot.Add (item);
			}
		}
		
		
		return lstShoot;
		
	}
	
	/// <summary>
	/// Same filter as the shoot list; for input [6, 1, 6] the result is [6, 6].
	/// </summary>
	public static List<int> GetListSkillDribble(List<int> lstAllSkill)
	{
		
		List<int> lstDribble = new List<int> ();
		foreach (int item in lstAllSkill) {
			if (IsSkillDribble (item)) {
				lstDribble.Add (item);
			}
		}
		
		
		return lstDribble;
		
	}
	
	/// <summary>
	/// For input [14, 5, 16] the result is [14, 16]; 5 is dropped.
	/// </summary>
	public static List<int> GetListSkillSlide(List<int> lstAllSkill)
	{
		
		List<int> lstSlide = new List<int> ();
		foreach (int item in lstAllSkill) {
			if (IsSkillSlide (item)) {
				lstSlide.Add (item);
			}
		}
		
		
		return lstSlide;
		
	}
	
	
	public static List<int> GetListSkillGoalKeeper(List<int> lstAllSkill)
	{
		
		List<int> lstGoalKeeper = new List<int> ();
		foreach (int item in lstAllSkill) {
			if (IsSkillGoalKeeper (item)) {
				lstGoalKeeper.Add (item);
			}
		}
		
		
		return lstGoalKeeper;
		
	}

	
	public static int GetRandomShootSkill()
	{

		// The list is rebuilt on each call and holds the ten base shoot ids that IsSkillShoot
		// names one by one.
		List<int> lstShoot = new List<int> ();
		
		lstShoot.Add(SHOOT_FIRE);
		lstShoot.Add(SHOOT_ICE);
		lstShoot.Add(SHOOT_ILLUSION);
		lstShoot.Add(SHOOT_LIGHT_RAISE);
		lstShoot.Add(SHOOT_LIGHTNING);
		lstShoot.Add(SHOOT_POISON);
		lstShoot.Add(SHOOT_ZIG_ZAG);
		lstShoot.Add(SHOOT_EARTH_QUAKE);
		lstShoot.Add(SHOOT_BANANA);
		lstShoot.Add(SHOOT_AIR_RIP);
		
		
		// The upper bound passed is Count-1. The list excludes the effect shots and SLIDE_FIRE.
		return lstShoot[Utils.GetRandomInt (0, lstShoot.Count-1, false)];
	}

	public static int GetRandomSlideSkill()
	{
		
		List<int> lstSlide = new List<int>();
		
		lstSlide.Add(SLIDE_FIRE_SWIPE);
		lstSlide.Add(SLIDE_MEGA_KICK);
		lstSlide.Add(SLIDE_WOLF_DASH);
		lstSlide.Add(SLIDE_BIG_FOOT);

		
		
		// Four entries, so the bounds passed are 0 and 3.
		return lstSlide[Utils.GetRandomInt (0, lstSlide.Count-1, false)];
	}

	public static int GetRandomDribbleSkill()
	{
		// The dribble group has one id, so no random draw is made.
		return DASH_FIRE;
	}

	public static int GetRandomGkSkill()
	{
		return GK_WALL;
	}

		






}



/// <summary>
/// Skin colour ids start at 1.
/// </summary>
public class SkinColor
{
	
	public const int WHITE = 1;
	public const int YELLOW = 2;
	public const int BLACK = 3;
	
}

public class ClothesColor
{
	
	/// <summary>
	/// Ids 1 to 8 are contiguous, which lets GetRandomClothesColor draw between fixed bounds
	/// instead of from a list.
	/// </summary>
	public const int RED = 1;
	public const int WHITE = 2;
	public const int BLUE = 3;
	public const int GREEN = 4;
	public const int BLACK = 5;
	public const int ORGANGE = 6;
	public const int VIOLET = 7;
	public const int YELLOW = 8;


	
	/// <summary>
	/// Passes the bounds 1 and 8, the lowest and highest ids.
	/// </summary>
	public static int GetRandomClothesColor()
	{



		// These bounds are literals, not taken from the constants, so adding a colour after 8
		// needs them changed.
		return Utils.GetRandomInt (1, 8, false);
	}
	
}
