using System.Collections.Generic;
using System.Xml.XPath;
using UnityEngine;

/// <summary>
/// class is only contained static functions
/// </summary>
public class Utils
{
        /// <summary>
        /// Sentinel for "no point"; IsVector2Null checks only x.
        /// </summary>
        public static Vector2 VECTOR2_NULL = new Vector2(float.MaxValue, float.MaxValue);

        private static object playerIdLock = new object();
        private static int playerId = 1;
        private static List<int> lstOccupiedPlayerId = new List<int>();

        /// <summary>
        /// this function like sleep, but works on real time, independent of Time.timeScale
        /// </summary>
        /// <param name="seconds"></param>
        public static void MySleep(float seconds)
        {
                float t = Time.realtimeSinceStartup;
                bool isStop = false;
                while (!isStop)
                {
                        float newTime = Time.realtimeSinceStartup;
                        isStop = (newTime - t > seconds);
                }
        }

    /// <summary>
    /// Determines whether this is ok for power shoot.
    /// </summary>
    /// <returns><c>true</c> if this instance is ok for power shoot the specified pointShoot shootTo side; otherwise, <c>false</c>.</returns>
    /// <param name="pointShoot">Point shoot.</param>
    /// <param name="pointShootTo">Point shoot to.</param>
    /// <param name="side">Side of the shooter.</param>
    public static bool IsOkForPowerShot(Vector2 pointShoot, Vector2 pointShootTo, GameSide side)
    {
        // Requires MatchSceneScript.Instance to exist, so this works only inside a match scene.
        Waypoints mWayPoint = MatchSceneScript.Instance.mGameStats.mWayPoint;

        Vector2 pointGoalMid;
        // The target goal is the opponent's, the same one whose mouth is checked below.
        if (side == GameSide.A)
        {
            pointGoalMid = mWayPoint.pointMidGoalB;
        }
        else
        {
            pointGoalMid = mWayPoint.pointMidGoalA;
        }

        Debug.Log("Point shoot:" + pointShoot + "  - point goal: " + pointGoalMid);
        float diffX = Mathf.Abs(pointGoalMid.x - pointShoot.x);

        float fieldLength = mWayPoint.mFieldLength;
        float fieldLengthHalf = fieldLength / 2f;
        // A shot counts as in range only between 20% and 100% of half the field length; for a
        // 100-unit field, diffX must lie strictly between 10 and 50.
        float diffXMin = fieldLengthHalf * 0.2f;
        float diffXMax = fieldLengthHalf * 1f;

        bool isDisOK = false;
        if (diffX > diffXMin && diffX < diffXMax)
        {
                isDisOK = true;
        }
        else
        {
                isDisOK = false;
        }
        Debug.Log("------------- Diff x:" + diffX + "  -  max:" + diffXMax + " - dist ok:" + isDisOK);

        //----------- check if shoot point going into goal
        bool isGoalOK = false;
        Vector2 goalPoint1;
        Vector2 goalPoint2;
        if (side == GameSide.A)
        {
            goalPoint1 = mWayPoint.pointGoalB1;
            goalPoint2 = mWayPoint.pointGoalB2;
        }
        else
        {
            goalPoint1 = mWayPoint.pointGoalA1;
            goalPoint2 = mWayPoint.pointGoalA2;
        }
        //left to right of the goal
        LineEquation liGoal = new LineEquation(goalPoint1, goalPoint2);

        // A vertical shot, with equal x values, gives an infinite slope and a meaningless crossing
        // point. The crossing counts only ahead of the shot, not behind it.
        LineEquation liShootFrom = new LineEquation(pointShoot, pointShootTo);
        Vector2 imPoint = liGoal.GetIntersectionPoint(liShootFrom);
        isGoalOK = Utils.IsPointBettween2PointOfLine(imPoint, goalPoint1, goalPoint2)
            && (imPoint.x - pointShoot.x) * (pointShootTo.x - pointShoot.x) > 0;

        Debug.Log("---------- Dirrection ok: " + isGoalOK);
        return (isGoalOK && isDisOK);
    }

        public static Vector2 CalculateMovingNext(Vector2 curPos, float speed, float angleMoveRad, float deltaTime)
    {
            // Moves speed*deltaTime along the angle in radians; for example speed 5, dt 0.1 and
            // angle 0 add (0.5, 0).
            float w = deltaTime * speed;
            
            float w_x = Mathf.Cos(angleMoveRad) * w;
            float w_y = Mathf.Sin(angleMoveRad) * w;
            
            return curPos + new Vector2(w_x, w_y);
    }

        /// <summary>
    /// Loads a prefab from resources and attaches it to the parent.
    /// </summary>
    /// <returns>The prefab.</returns>
    /// <param name="prefab">Prefab.</param>
    /// <param name="parent">Parent.</param>
    /// <param name="localPos">Local position.</param>
        public static GameObject LoadPrefab(string prefab, Transform parent, Vector2 localPos = default(Vector2))
    {
        // The cast yields null if the prefab is missing, so SetParent throws.
        Object mPrefab = Resources.Load(prefab, typeof(GameObject));
        GameObject go = Object.Instantiate(mPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        go.transform.SetParent(parent, false);
        go.transform.localPosition = localPos;
        go.transform.localScale = Vector3.one;
         return go;
    }

    /// <summary>
    /// Gets the random sound fall.
    /// </summary>
    /// <returns>The random sound fall.</returns>
    public static string GetRandomSoundFall()
    {
        string[] arr = new string[] { "fall", "fall2", "fall3" };
        // GetRandomInt includes the upper bound, so all three names can be chosen.
        int index = GetRandomInt(0, arr.Length - 1, false);
        string mSoundName = arr[index];

        return mSoundName;
    }

        public static GameDirection GetRandomDirection()
        {
                return GetAChance(50) ? GameDirection.Left : GameDirection.Right;
        }

        public static bool HasPlayTutorial()
        {
                // Always true, whatever MarkTutorialPlayed has stored.
                return true;
        }

        public static void MarkTutorialPlayed()
        {
                PlayerPrefs.SetInt("GameTut", 1);
                PlayerPrefs.Save();
        }

        public static float LoadCameraViewPort()
        {
                // Defaults to 8 when nothing has been saved.
                return PlayerPrefs.GetFloat("Vp_Size", 8f);
        }

        public static void SaveCameraViewPort(float value)
        {
                // Saved values are clamped to the range 7 to 11; LoadCameraViewPort does not
                // clamp.
                if (value < 7f)
                {
                        value = 7f;
                }
                if (value > 11f)
                {
                        value = 11f;
                }
                PlayerPrefs.SetFloat("Vp_Size", value);
                PlayerPrefs.Save();
        }

    /// <summary>
    /// Calculates the in-box attack method.
    /// </summary>
    /// <returns>The in-box attack method.</returns>
    /// <param name="ps">Ps.</param>
        public static InBoxAttack CalculateInBoxAttackMethod(PlayerScript ps)  
    {
            Waypoints mWayPoint = MatchSceneScript.Instance.mGameStats.mWayPoint;
            Vector2 pointGoalMid;
            if (ps.mSide == GameSide.A)
            {
                pointGoalMid = mWayPoint.pointMidGoalB;
            }
            else
            { 
                pointGoalMid = mWayPoint.pointMidGoalA;
            }

            float goalWidht = mWayPoint.mGoalWidth;
            float goalWidthHalf = goalWidht / 2f;

            float playerY = ps.GetCurrentPosition().y;
            float diffY = Mathf.Abs(playerY - pointGoalMid.y);

            //near middle goal, shoot
            if (diffY < goalWidthHalf * 2.5f)
            {
                    return InBoxAttack.DIRECT_SHOT;
            }

            //mid, pass to across
            if (diffY < goalWidthHalf * 4f)
            {
                    return InBoxAttack.PASS_ACROSS_GOAL;
            }

            //far, pass header
            return InBoxAttack.PASS_HEADER;

    }

        public static Vector2 GetPassPointACrossGoalWithGauge(Vector2 pointFrom, Vector2 pointTo, float gauge)
    {
                // Only the upper bound is clamped; a negative gauge falls into the short band.
                if (gauge > 1f)
                {
                        gauge = 1f;
                }

                // Equal points give dist 0 and a NaN direction.
                float dist = Vector2.Distance(pointFrom, pointTo);
                Vector2 vtdif = pointTo - pointFrom;
                Vector2 vdirn = new Vector2(vtdif.x / dist, vtdif.y / dist);
                // The gauge bands below 0.2, below 0.7 and the rest land at 60%, 80% and 120% of
                // the distance.
                if (gauge < 0.2f)
                {
                        float lenPassShort = dist * 0.6f;
                        Vector2 pointPass = pointFrom + new Vector2(vdirn.x * lenPassShort, vdirn.y * lenPassShort);
                        return pointPass;
                }
                else
                if (gauge < 0.7f)
                {
                        float lenPassMid = dist * 0.8f;
                        Vector2 pointPass = pointFrom + new Vector2(vdirn.x * lenPassMid, vdirn.y * lenPassMid);
                        return pointPass;

                }
                else
                {
                        float lenPassMore = dist * 1.2f;
                        Vector2 pointPass = pointFrom + new Vector2(vdirn.x * lenPassMore, vdirn.y * lenPassMore);
                        return pointPass;

                }
    }

    public static Vector2 GetPassPointHeaderWithGauge(Vector2 pointFrom, Vector2 pointTo, float gauge)
    {
                if (gauge > 1f)
                {
                        gauge = 1f;
                }

                float dist = Vector2.Distance(pointFrom, pointTo);
                Vector2 vtdif = pointTo - pointFrom;
                Vector2 vdirn = new Vector2(vtdif.x / dist, vtdif.y / dist);

                // The bands land at 40%, 80% and 100% of the distance.
                if (gauge < 0.2f)
                {
                        float lenPassShort = dist * 0.4f;
                        Vector2 pointPass = pointFrom + new Vector2(vdirn.x * lenPassShort, vdirn.y * lenPassShort);
                        return pointPass;
                }
                else
                if (gauge < 0.7f)
                {
                        float lenPassMid = dist * 0.8f;
                        Vector2 pointPass = pointFrom + new Vector2(vdirn.x * lenPassMid, vdirn.y * lenPassMid);
                        return pointPass;

                }
                else
                {
                        float lenPassMore = dist * 1f;
                        Vector2 pointPass = pointFrom + new Vector2(vdirn.x * lenPassMore, vdirn.y * lenPassMore);
                        return pointPass;

                }
    }


    /// <summary>
    /// Gets the pass point with gauge.
    /// </summary>
    /// <returns>The pass point with gauge.</returns>
    /// <param name="pointFrom">Point from.</param>
    /// <param name="pointTo">Point to.</param>
    /// <param name="gauge">Gauge.</param>
        public static Vector2 GetPassPointWithGauge(Vector2 pointFrom, Vector2 pointTo, float gauge)
    {
            if (gauge > 1f)
            {
                gauge = 1f;
            }

            float dist = Vector2.Distance(pointFrom, pointTo);
            // Gauges from 0.2 up to 0.4 aim exactly at pointTo; below 0.2 the pass falls short at
            // 70%.
            float gaugeShortMax = 0.4f;

            Vector2 pointPass = pointTo;
            if (gauge < 0.2f)
            {
                // Equal points give dist 0 and a NaN pass point.
                Vector2 vtdif = pointTo - pointFrom;
                Vector2 vdirn = new Vector2(vtdif.x / dist, vtdif.y / dist);
                float lenPassShort = dist * 0.7f;
                pointPass = pointFrom + new Vector2 (vdirn.x * lenPassShort, vdirn.y * lenPassShort);
            }
            else if (gauge < gaugeShortMax)
            {
                pointPass = pointTo;
            }
            else
            {
                // The distance is raised to at least 6.5 before stretching, so short passes still
                // overshoot by a useful amount.
                float minStretchDist = 6.5f;
                if (dist < minStretchDist)
                {
                    dist = minStretchDist;
                }
                float maxDist = dist * 1.7f;
                float diff = maxDist - dist;
                float part = 1f - gaugeShortMax;
                // For example, with dist 10 and gauge 1, moreDist = 0.6/0.6 × 7 = 7, so pointTo
                // moves 7 along x toward the attack.
                float moreDist = (gauge - gaugeShortMax) / part * diff;

                float goalX = 0f;
                if (pointFrom.x < pointTo.x)
                {
                    goalX = moreDist;
                }
                else
                {
                    goalX = -moreDist;
                }
                pointPass = pointTo + new Vector2(goalX, 0f);
            }

            //not more than half of the field length
            float distPass = Vector2.Distance(pointFrom, pointPass);
            float maxMapDist = MatchSceneScript.Instance.mGameStats.mWayPoint.mFieldLength * 0.5f;
            if (maxMapDist < distPass)
            {
                //keep the direction, clamp to the max dist
                Vector2 vtdif = pointPass - pointFrom;
                Vector2 vdirn = new Vector2(vtdif.x / distPass, vtdif.y / distPass);
                pointPass = pointFrom + new Vector2(vdirn.x * maxMapDist, vdirn.y * maxMapDist);

            }

            return pointPass;
    }

    /// <summary>
    /// Calulates the shoot info gk.
    /// </summary>
    /// <returns>The shoot info gk.</returns>
    /// <param name="gauge">Gauge.</param>
    /// <param name="posPlayer">Position player.</param>
    /// <param name="side">Side.</param>
        public static ShootInfo CalulateShootInfoGk(float gauge, Vector2 posPlayer, GameSide side)
    {
        if (gauge > 1f)
        {
                gauge = 1f;
        }

            // The range is 40% to 80% of the field length, scaled linearly over gauges 0.5 to 1;
            // any gauge below 0.5 gets the minimum.
            float maxShootDist = MatchSceneScript.Instance.mGameStats.mWayPoint.mFieldLength / 2f * 0.8f;
            float minShootDist = maxShootDist * 0.5f;

            float gaugeMin = 0.5f;
            float shootDist = Utils.GetValueVaryByScore(minShootDist, maxShootDist, gaugeMin, 1f, gauge);

            float usedShootDist = shootDist;
            // Side B attacks toward negative x.
            if (side == GameSide.B)
            {
                usedShootDist *= -1;
            }

            Vector2 shootTo = posPlayer + new Vector2(usedShootDist, 0f);
            float duration = GetTimeToPass(shootDist).duration;

            ShootInfo shootInfo = new ShootInfo(shootTo, duration);

            return shootInfo;
    }


    /// <summary>
    /// Calculates the shoot info.
    /// </summary>
    /// <returns>The shoot info.</returns>
    /// <param name="scoreShoot">Score shoot.</param>
    /// <param name="gauge">Gauge.</param>
    /// <param name="posPlayer">Position player.</param>
    /// <param name="pointMidGoal">Point mid goal.</param>
    /// <param name="angleSwipe">Angle swipe.</param>
        public static ShootInfo CalculateShootInfo(float scoreShoot, float gauge, Vector2 posPlayer, Vector2 pointMidGoal, float angleSwipe = float.NaN)
    {
            Waypoints mWayPoint = MatchSceneScript.Instance.mGameStats.mWayPoint;

            // Shot length runs from 1/6 to 1/3 of the field length, linear in the gauge.
            float minShootDist = mWayPoint.mFieldLength / 6f * 1f;
            float maxShootDist = minShootDist * 2;

            // 810 is the score range; a shot score above it is capped.
            float scoreShootMax = 180f * 4.5f;

            //gauge
            float shootDist = Utils.GetValueVaryByScore(minShootDist, maxShootDist, 0f, 1f, gauge);

            //score
            float angleShoot = 0f;
            //not use swipe angle
            if (float.IsNaN(angleSwipe))
            {
                float angleVaryPercentMax = 0.24166098f;
                float angleVaryMinPercent = 0.2f * angleVaryPercentMax;

                float scoreScap = scoreShootMax / 2f;

                // A higher score gives a smaller spread; at or below half of 810 the spread is the
                // full 0.2417 rad, and at 810 it is 20% of that.
                float angleVaryLimitMin = Utils.GetValueVaryByScore(angleVaryPercentMax, angleVaryMinPercent, scoreScap, scoreShootMax, scoreShoot);

                float angleGaugeMax = 0.2f;
                float angleGaugeMin = 0f;
                float angleGaugeScap = 0.6f;

                // A gauge above 0.6 widens the spread by up to 20%.
                float anglePercentGauge = Utils.GetValueVaryByScore(angleGaugeMin, angleGaugeMax, angleGaugeScap, 1f, gauge);

                float angleVaryLimit = angleVaryLimitMin + angleVaryLimitMin * anglePercentGauge;

                // A random offset in radians, added to the direct angle toward the goal.
                float angleVaryFinal = Random.Range(-(angleVaryLimit), angleVaryLimit);

                Vector2 dir = pointMidGoal - posPlayer;
                float angleToGoal = Mathf.Atan2(dir.y, dir.x);

                angleShoot = angleToGoal + (angleVaryFinal);
            }
            else
            {
                //from swipe
                angleShoot = angleSwipe;
            }

            float xshooot = shootDist * Mathf.Cos(angleShoot);
            float yshoot = shootDist * Mathf.Sin(angleShoot);
            Vector2 shootTo = posPlayer + new Vector2(xshooot, yshoot);

            //time from done kick to done pass
            float timeMax = GetTimeToShoot(shootDist);
            float timeMin = timeMax * 0.8f;
            float gaugeMin = 0.6f;

            //make it more fast, as if you shoot more
            float timeToKick = Utils.GetValueVaryByScore(timeMax, timeMin, gaugeMin, 1f, gauge);


            ShootInfo shootInfo = new ShootInfo(shootTo, timeToKick);

            return shootInfo;
    }

        /// <summary>
        /// Linear map from [scoreMin, scoreMax] to [valueIfMin, valueIfMax]; values can decrease
        /// when valueIfMax &lt; valueIfMin; score is capped at the top and returns valueIfMin below
        /// the bottom.
        /// </summary>
        private static float GetValueVaryByScore(float valueIfMin, float valueIfMax, float scoreMin, float scoreMax, float score)
    {
            if (score > scoreMax)
            {
                score = scoreMax;
            }
            if (score < scoreMin)
            {
                return valueIfMin;
            }

        float ret = 0f;
        float valueSub = valueIfMax - valueIfMin;
        float scoreSub = scoreMax - scoreMin;
        float scoreSubReal = score - scoreMin;

        // For example, the range 10 to 20 over 0 to 1 with score 0.25 gives 12.5. Equal score
        // bounds divide by zero.
        float valueSubReal = scoreSubReal / scoreSub * valueSub;
        ret = valueIfMin + valueSubReal;

        return ret;
    }

    /// <summary>
    /// Gets the view port size.
    /// </summary>
    /// <returns>The view port size.</returns>
    /// <param name="goCamera">Go camera.</param>
        public static Vector2 GetViewPortSize(GameObject goCamera)
    {
            if (goCamera == null)
            {
                    throw new UnityException("----- NULL Camera: can not get view port size");
            }

            // Throws if the object has no Camera component.
            float cameraOrthoSize = goCamera.GetComponent<Camera>().orthographicSize;

            // For an orthographic camera, size is half the height; size 5 with aspect 1.6 gives 16
            // by 10.
            float realHeight = 2 * cameraOrthoSize;
            float realWidth = goCamera.GetComponent<Camera>().aspect * realHeight;

            return new Vector2(realWidth, realHeight);
    }

    /// <summary>
    /// Gets the distance from point to line.
    /// </summary>
    /// <returns>The distance from point to line.</returns>
    /// <param name="pointCheck">Point check.</param>
    /// <param name="lineEquation">Line equation.</param>
        public static float GetDistanceFromPointToLine(Vector2 pointCheck, LineEquation lineEquation)
    {
        //find the perpendicular line through the given point
        float aVuongGoc = -1f / lineEquation.a;
        float bVuongGoc = pointCheck.y - aVuongGoc * pointCheck.x;
        LineEquation lineVuongGoc = new LineEquation(aVuongGoc, bVuongGoc);

        Vector2 imPoint = lineEquation.GetIntersectionPoint(lineVuongGoc);

        return Vector2.Distance(pointCheck, imPoint);
    }

        public static float GetDistanceFromPointToLine(Vector2 pointCheck, Vector2 pointLineA, Vector2 pointLineB, bool intersectPointMustOnTheLine = true)
    {
            LineEquation lineEquation = new LineEquation(pointLineA, pointLineB);

            //find the perpendicular line through the given point
            float aVuongGoc = -1f / lineEquation.a;
            float bVuongGoc = pointCheck.y - aVuongGoc * pointCheck.x;
            LineEquation lineVuongGoc = new LineEquation(aVuongGoc, bVuongGoc);

            Vector2 interSectPoint = lineEquation.GetIntersectionPoint(lineVuongGoc);
            if (intersectPointMustOnTheLine)
            {
                    bool isTrue = false;

                    float toA = Vector2.Distance(pointLineA, interSectPoint);
                    float toB = Vector2.Distance(pointLineB, interSectPoint);
                    float dis = Vector2.Distance(pointLineA, pointLineB);

                    // The foot of the perpendicular must be strictly closer than the segment
                    // length to both ends, otherwise 9999 is returned.
                    if (toA < dis && toB < dis)
                    {
                            isTrue = true;
                    }

                    if (isTrue)
                    {
                            return Vector2.Distance(pointCheck, interSectPoint);
                    }
                    else
                    {
                            return 9999f;
                    }
            }
            else
            {
                    return Vector2.Distance(pointCheck, interSectPoint);
            }
    }

        public static Vector2 GetRandomVector(float rangeX = 0, float rangeY = 0)
    {
        float x, y;
        // A range of zero gives exactly 0; the sign of the range is ignored.
        if (rangeX == 0)
        {
            x = 0f;
        }
        else
        {
            float absRangeX = Mathf.Abs(rangeX);
            x = Random.Range(-absRangeX, absRangeX);
        }
        if (rangeY == 0)
        {
            y = 0f;
        }
        else
        {
            float absRangeY = Mathf.Abs(rangeY);
            y = Random.Range(-absRangeY, absRangeY);
        }
        return new Vector2(x, y);
    }

        /// <summary>
        /// Determines whether this instance is point bettween 2 point of line the specified pointCheck pointLine1 pointLine2.
        /// </summary>
        /// <returns><c>true</c> if this instance is point bettween 2 point of line the specified pointCheck pointLine1 pointLine2; otherwise, <c>false</c>.</returns>
        /// <param name="pointCheck">Point check.</param>
        /// <param name="pointLine1">Point line1.</param>
        /// <param name="pointLine2">Point line2.</param>
        public static bool IsPointBettween2PointOfLine(Vector2 pointCheck, Vector2 pointLine1, Vector2 pointLine2)
    {
            //find max distance
            float dis = Vector2.Distance(pointLine1, pointLine2);

            float disTo1 = Vector2.Distance(pointLine1, pointCheck);
            float disTo2 = Vector2.Distance(pointCheck, pointLine2);
            // Accepts a point within the segment length of both ends; it can lie off the line
            // itself.
            if (disTo1 > dis || disTo2 > dis)
            {
                    return false;
            }

            return true;
    }

    /// <summary>
    /// Determines whether this instance is point in front of point the specified side pointCheck pointCompare.
    /// </summary>
    /// <returns><c>true</c> if this instance is point in front of point the specified side pointCheck pointCompare; otherwise, <c>false</c>.</returns>
    /// <param name="side">Side.</param>
    /// <param name="pointCheck">Point check.</param>
    /// <param name="pointCompare">Point compare.</param>
        public static bool IsPointInFrontOfPoint(GameSide side, Vector2 pointCheck, Vector2 pointCompare)
    {
            if (side == GameSide.A)
            {
                    return pointCheck.x > pointCompare.x;
            }
            else
            {
                    return pointCheck.x < pointCompare.x;
            }
    }


    /// <summary>
    /// Gets the random int.
    /// </summary>
    /// <returns>The random int.</returns>
    /// <param name="from">From.</param>
    /// <param name="to">To.</param>
        public static int GetRandomInt(int from, int to, bool debug = false)
    {
            // When to is not greater than from, this returns from without drawing.
            if (to <= from)
            {
                    return from;
            }

            //Format to .xx for more random number
            int randomStart = from * 100;
            // For example, 0 to 2 draws from 0 to 298, excluding the upper bound; dividing by 100
            // gives 0, 1 or 2 inclusive, with slightly less weight on 2. Negative values truncate
            // toward zero.
            int randomEnd = (to + 1) * 100 - 1;

            int result = Random.Range(randomStart, randomEnd);
            return (result / 100);
    }

        /// <summary>
        /// Gets a random pass option among those with the max score.
        /// </summary>
        /// <returns>The pass option.</returns>
        /// <param name="lstPassOption">Lst pass option.</param>
        public static PassOption GetPassOptionByScore(List<PassOption> lstPassOption)
    {
            // Scores at or below -999 are never selected, so the method can return null even when
            // the list is not empty.
            float maxScore = -999f;
            foreach (PassOption po in lstPassOption)
            {
                    if (po.mScore > maxScore)
                    {
                            maxScore = po.mScore;
                    }
            }

            List<PassOption> newList = new List<PassOption>();
            foreach (PassOption po in lstPassOption)
            {
                    if (po.mScore == maxScore)
                    {
                            newList.Add(po);
                    }
            }

            int oldCount = newList.Count;
            // An empty list gives null.
            if (oldCount == 0) { return null; }
            if (oldCount == 1) { return newList[0]; }

            //random index from 0 - count
            int index = Utils.GetRandomInt(0, oldCount - 1);
            return newList[index];
    }

        public static PassTimeAndType GetTimeToPass(float distance)
    {
            return MatchSceneScript.Instance.mGameStats.GetTimeToPass(distance);
    }

        public static float GetTimeToShoot(float distance)
        {
                return MatchSceneScript.Instance.mGameStats.GetTimeToShoot(distance);
        }


        public static bool GetAChance(int percent)
    {
            // The integer Random.Range draws from 0 to 99, so percent 50 is true half the time; 0
            // is never true and 100 is always true.
            float value = Random.Range(0, 100);
            if (value < percent)
            {
                    return true;
            }
            return false;
    }

        public static bool IsPointBehindPoint(GameSide side, Vector2 pointCheck, Vector2 pointCompare)
        {
                if (side == GameSide.A)
                {
                        return pointCheck.x < pointCompare.x;
                }
                else
                {
                        return pointCheck.x > pointCompare.x;
                }
        }

        public static GameSide ReverseGameSide(GameSide side)
    {
            if (side == GameSide.A)
            {
                    return GameSide.B;
            }
            return GameSide.A;
    }

    /// <summary>
    /// Determines whether this instance is value aproximate in range the specified valueCheck valueCompare lowFactor highFactor. 
    /// </summary>
    /// <returns><c>true</c> if this instance is value aproximate in range the specified valueCheck valueCompare lowFactor highFactor; otherwise, <c>false</c>.</returns>
    /// <param name="valueCheck">Value check.</param>
    /// <param name="valueCompare">Value compare.</param>
    /// <param name="lowFactor">Low factor.</param>
    /// <param name="highFactor">High factor.</param>
        public static bool IsValueAproximateInRange(float valueCheck, float valueCompare, float lowFactor, float highFactor)
    {
        // Assumes valueCompare is positive; a negative value flips the bounds and the test always
        // fails.
        if (valueCheck > lowFactor * valueCompare && valueCheck < highFactor * valueCompare)
        {
                return true;
        }
        return false;
    }
        /// <summary>
        /// Determines whether this instance is point in game field the specified pointCheck.
        /// </summary>
        /// <returns><c>true</c> if this instance is point in game field the specified pointCheck; otherwise, <c>false</c>.</returns>
        /// <param name="pointCheck">Point check.</param>
        public static bool IsPointInGameField(Vector2 pointCheck)
    {
            Waypoints mWayPoint = MatchSceneScript.Instance.mGameStats.mWayPoint;

            // Top and bottom are checked by y; the left and right edges use the side test, so
            // slanted edges are supported.
            if (mWayPoint.pointFieldBottomLeft.y > pointCheck.y)
            {
                    return false;
            }

            if (mWayPoint.pointFieldTopLeft.y < pointCheck.y)
            {
                    return false;
            }

            if (Utils.IsPointAtLeft(mWayPoint.pointFieldTopLeft, mWayPoint.pointFieldBottomLeft, pointCheck))
            {
                    return false;
            }

            if (!Utils.IsPointAtLeft(mWayPoint.pointFieldTopRight, mWayPoint.pointFieldBottomRight, pointCheck))
            {
                    return false;
            }
            
            return true;
    }

        public static float DegreeToRadian(float angle)
    {
        return Mathf.PI * angle / 180.0f;
    }

        public static bool IsAtLeftSide(Vector2 point1, Vector2 pointCompare)
    {
            return point1.x < pointCompare.x;
    }

    /// <summary>
    /// Simple Vector2 Compare to Null
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
        public static bool IsVector2Null(Vector2 v)
    {
            // Only x is compared with the sentinel.
            return v.x == float.MaxValue;
    }

    /// <summary>
    /// Clears the gen player identifier.
    /// </summary>
        public static void ClearGenPlayerId()
        {
                // Call between matches; otherwise the ids from earlier matches remain reserved.
                lstOccupiedPlayerId.Clear();
                playerId = 1;
        }

    /// <summary>
    /// to make sure all objects will have a unique id
    /// </summary>
    /// <returns>The unique player identifier.</returns>
        public static int GetUniquePlayerId(int defaultId = -1)
    {
        lock (playerIdLock)
        {
            // A positive defaultId is kept if it is free; otherwise the next free counter value is
            // taken.
            if (defaultId > 0)
            {
                if (!lstOccupiedPlayerId.Contains(defaultId))
                {
                    lstOccupiedPlayerId.Add(defaultId);
                    return defaultId;
                }
            }

            bool isAlive = true;
            int ret = -1;
            while (isAlive)
            {
                // Skips values already taken through defaultId.
                ret = playerId++;
                if (!lstOccupiedPlayerId.Contains(ret))
                {
                    lstOccupiedPlayerId.Add(ret);
                    isAlive = false;
                }
            }
            return ret;
        }
    }

        /// <summary>
        /// Determines whether point c lies strictly on the left of the line from a to b.
        /// </summary>
        /// <returns><c>true</c>, if point c is at the left of the line, <c>false</c> otherwise.</returns>
        /// <param name="a">First point of the line.</param>
        /// <param name="b">Second point of the line.</param>
        /// <param name="c">Point to check.</param>
        public static bool IsPointAtLeft(Vector2 a, Vector2 b, Vector2 c)
    {
        // A negative cross product means c is on the left in the function's own convention; a
        // point exactly on the line returns false.
        return (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x) < 0;
    }

}
