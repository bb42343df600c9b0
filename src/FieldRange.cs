/*
 * Divides the pitch along x into four bands per team (defender, defensive midfield, attacking
 * midfield, forward) and tells which band an x coordinate or a position falls in. TeamFieldRange
 * builds four FieldRange objects from five boundaries, mirrored for the side that is not A. It
 * maps an x value or a FieldPosition to one of those bands. FieldRange stores each band with mX1
 * below mX2 and measures progress from the band's back edge: mX1 for side A, mX2 otherwise.
 */
using UnityEngine;

public class TeamFieldRange
{
    public GameSide mSide;  // Left or right

    // defined direction from Left Side to Right Side
    public FieldRange mFieldDefender;
    public FieldRange mFieldDefenseMf;
    public FieldRange mFieldAttackMf;
    public FieldRange mFieldForward;

    /// <summary>
    /// x0 to x4 are the band boundaries from left to right. With 0, 10, 20, 30, 40, side A defends
    /// 0 to 10 and attacks 30 to 40, and the other side the reverse.
    /// </summary>
    public TeamFieldRange(GameSide side, float x0, float x1, float x2, float x3, float x4)
    {
        mSide = side;

        if (side == GameSide.A)
        {
            mFieldDefender = new FieldRange(FieldRange.FIELD_DEFENDER, side, x0, x1);
            mFieldDefenseMf = new FieldRange(FieldRange.FIELD_DEFENSE_MF, side, x1, x2);
            mFieldAttackMf = new FieldRange(FieldRange.FIELD_ATTACK_MF, side, x2, x3);
            mFieldForward = new FieldRange(FieldRange.FIELD_FORWARD, side, x3, x4);
        }
        else
        {
            mFieldDefender = new FieldRange(FieldRange.FIELD_DEFENDER, side, x3, x4);
            mFieldDefenseMf = new FieldRange(FieldRange.FIELD_DEFENSE_MF, side, x2, x3);
            mFieldAttackMf = new FieldRange(FieldRange.FIELD_ATTACK_MF, side, x1, x2);
            mFieldForward = new FieldRange(FieldRange.FIELD_FORWARD, side, x0, x1);
        }
    }

    public FieldRange GetFieldRangeFromXPos(float posX)
    {
        // Bands are tested with strict inequalities, so a point exactly on a boundary matches none
        // and drops to the fallback below.
        if (mFieldDefender.mX1 < posX && posX < mFieldDefender.mX2)
        {
            return mFieldDefender;
        }

        if (mFieldDefenseMf.mX1 < posX && posX < mFieldDefenseMf.mX2)
        {
            return mFieldDefenseMf;
        }

        if (mFieldAttackMf.mX1 < posX && posX < mFieldAttackMf.mX2)
        {
            return mFieldAttackMf;
        }

        if (mFieldForward.mX1 < posX && posX < mFieldForward.mX2)
        {
            return mFieldForward;
        }

        // Fallback for side A: anything left of the defender band maps to it, and everything else
        // to the forward band. With boundaries 0, 10, 20, 30, 40, x = 10 matches no band and
        // returns the forward band.
        if (mSide == GameSide.A)
        {
            if (posX < mFieldDefender.mX1)
            {
                return mFieldDefender;
            }
            return mFieldForward;
        }

        // For the other side the defender band is on the right, so points past its upper edge map
        // to it and the rest to the forward band.
        if (posX > mFieldDefender.mX2)
        {
            return mFieldDefender;
        }
        return mFieldForward;
    }

    public FieldRange GetFieldRangeFromFieldPostion(FieldPosition fieldPos)
    {
        if (fieldPos == FieldPosition.CB || fieldPos == FieldPosition.WB)
        {
            return mFieldDefender;
        }

        if (fieldPos == FieldPosition.DMF)
        {
            return mFieldDefenseMf;
        }

        if (fieldPos == FieldPosition.AMF)
        {
            return mFieldAttackMf;
        }

        if (fieldPos == FieldPosition.CF)
        {
            return mFieldForward;
        }

        // Any other position is placed in the forward band.
        return mFieldForward;
    }

    /// <summary>
    /// Both ends are exclusive and the order of the bounds does not matter; equal bounds always
    /// give false.
    /// </summary>
    public static bool IsInRange(float xCheck, float x1, float x2)
    {
        if (x1 < x2)
        {
            return (xCheck > x1 && xCheck < x2);
        }

        return (xCheck > x2 && xCheck < x1);
    }
}

public class FieldRange
{
    public const int FIELD_DEFENDER = 1;
    public const int FIELD_DEFENSE_MF = 2;
    public const int FIELD_ATTACK_MF = 3;
    public const int FIELD_FORWARD = 4;

    public float mX1;
    public float mX2;
    public GameSide mSide; // that is left or right

    public int mFieldType = FIELD_DEFENDER;

    public FieldRange(int fieldType, GameSide side, float x1, float x2)
    {
        mSide = side;
        SetRange(fieldType, x1, x2);
    }

    /// <summary>
    /// Progress is measured from the back edge of the band. For a band from 10 to 20, side A has
    /// passed half beyond 15, and the other side below 15.
    /// </summary>
    public bool HasPassedHalfFieldRange(float xCheck)
    {
        float xHalf = 0;

        if (mSide == GameSide.A)
        {
            xHalf = mX1 + (GetRangeLength() / 2);
            return (xCheck > xHalf); //x position must lager than Middle position
        }
        else
        {
            xHalf = mX2 - (GetRangeLength() / 2);
            return (xCheck < xHalf);
        }
    }

    /// <summary>
    /// For a band from 10 to 20, side A has passed one third beyond 13.33, and the other side below
    /// 16.67.
    /// </summary>
    public bool HasPassedOneThirdFieldRange(float xCheck)
    {
        float xOneThird = 0;

        if (mSide == GameSide.A)
        {
            xOneThird = mX1 + (GetRangeLength() / 3f);
            return (xCheck > xOneThird);
        }
        else
        {
            xOneThird = mX2 - (GetRangeLength() / 3f);
            return (xCheck < xOneThird);
        }
    }

    public bool HasPassedTwoThirdFieldRange(float xCheck)
    {
        float xTwoThird = 0;

        if (mSide == GameSide.A)
        {
            xTwoThird = mX1 + (GetRangeLength() / 3f) * 2;
            return (xCheck > xTwoThird);
        }
        else
        {
            xTwoThird = mX2 - (GetRangeLength() / 3f) * 2;
            return (xCheck < xTwoThird);
        }
    }

    public bool HasPassedThreeFourthFieldRange(float xCheck)
    {
        float xThreeFourth = 0;

        if (mSide == GameSide.A)
        {
            xThreeFourth = mX1 + (GetRangeLength() / 4f) * 3;
            return (xCheck > xThreeFourth);
        }
        else
        {
            xThreeFourth = mX2 - (GetRangeLength() / 4f) * 3;
            return (xCheck < xThreeFourth);
        }
    }

    public float GetXTwoThirdFieldRange()
    {
        float xTwoThird = 0;

        if (mSide == GameSide.A)
        {
            xTwoThird = mX1 + (GetRangeLength() / 3f) * 2;
        }
        else
        {
            xTwoThird = mX2 - (GetRangeLength() / 3f) * 2;
        }
        return xTwoThird;
    }

    public float GetXOneThirdFieldRange()
    {
        float xOneThird = 0;

        if (mSide == GameSide.A)
        {
            xOneThird = mX1 + (GetRangeLength() / 3f);
        }
        else
        {
            xOneThird = mX2 - (GetRangeLength() / 3f);
        }
        return xOneThird;
    }

    public float GetXHalfFieldRange()
    {
        float xHalf = 0;

        if (mSide == GameSide.A)
        {
            xHalf = mX1 + (GetRangeLength() / 2);
        }
        else
        {
            xHalf = mX2 - (GetRangeLength() / 2);
        }
        return xHalf;
    }

    /// <summary>
    /// Returns the band's front edge in the team's attacking direction; GetXLineRangeBackward
    /// returns the opposite edge.
    /// </summary>
    public float GetXLineRangeUpward()
    {
        if (mSide == GameSide.A)
        {
            return mX2;
        }
        return mX1;
    }

    public float GetXLineRangeBackward()
    {
        if (mSide == GameSide.A)
        {
            return mX1;
        }
        return mX2;
    }

    public float GetRangeLength()
    {
        return Mathf.Abs(mX2 - mX1);
    }

    /// <summary>
    /// Bounds given in descending order are swapped, so mX1 &lt;= mX2 always holds, which the
    /// side-dependent methods above rely on.
    /// </summary>
    public void SetRange(int fieldType, float x1, float x2)
    {
        mFieldType = fieldType;

        if (x1 < x2)
        {
            mX1 = x1;
            mX2 = x2;
        }
        else
        {
            mX1 = x2;
            mX2 = x1;
        }
    }
}
