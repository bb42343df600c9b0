/// <summary>
/// Game-wide enumerations for AI behaviour, ball-out and match restarts, tactics, field positions
/// and lines, sides, uniforms, tackle and fall styles, tutorial steps and weather. None sets
/// explicit values, so each name maps to its zero-based declaration position, and reordering
/// changes the integer behind each name.
/// </summary>
public enum AiStyle {
    NORMAL,
    STAY_STILL_ALWAYS,
    STAY_STILL_CONTROLLING_BALL
}

public enum AirBallCheckType {
    FROM_BEGINNING,
    FROM_END
}

public enum AttackTactic {
    CenterAttack,
    TopWingPass,
    BottomWingPass
}

public enum BallOutFieldType {
    GOAL_KICK,
    CORNER_KICK,
    THROW_IN,
    KICK_OFF,
    GOAL_CHEERING,
    HALF_TIME,
    END_MATCH,
    FAIL_TUTORIAL,
    SUCCESS_TUTORIAL
}

public enum ElementShotType {
    ICE,
    FIRE,
    LIGHT,
    LIGHTNING,
    POISON
}

/// <summary>
/// NONE is last, so a default-initialized FallStyle holds FALL_BACK, not NONE.
/// </summary>
public enum FallStyle {
    FALL_BACK,
    FALL_DOWN,
    NONE
}

public enum FieldLine {
    SIDE_LINE,
    GOAL_LINE
}

public enum FieldPosition {
    CB,
    WB,
    AMF,
    DMF,
    CF
}

public enum GameDirection {
    Left,
    Right
}

public enum GameMode {
    MODE_REAL_PLAY,
    MODE_TUTORIAL,
    MODE_TEST
}

public enum GameSide {
    A,
    B
}

public enum GameTactic {
    CounterAttack,
    AllDefense
}

public enum GoalColliderPart {
    TopPart,
    MidPart,
    BottomPart
}

public enum GoalKeeperUniform {
    BackWhite,
    GreenWhite
}

public enum InBoxAttack {
    PASS_ACROSS_GOAL,
    PASS_HEADER,
    DIRECT_SHOT
}

public enum MatchState {
    KICK_OFF,
    CORNER_KICK,
    THROW_IN,
    GOAL_KICK
}

public enum MatchType {
    MISSION,
    FRIENDLY,
    SUDDEN_DEATH
}

public enum PlayerTending {
    OFFSENSIVE,
    DEFENSIVE
}

public enum PlayerUniform {
    PinkWhite,
    BlueWhite
}

/// <summary>
/// A default-initialized TackleStyle holds PUSH_SHOULDER, since NONE is 2.
/// </summary>
public enum TackleStyle {
    PUSH_SHOULDER,
    SLIDE,
    NONE
}

/// <summary>
/// Values run 0 to 7 in order; TutorialNone is the default value.
/// </summary>
public enum TutorialType {
    TutorialNone,
    TutorialSummary,
    TutorialDribble,
    TutorialPass,
    TutorialShoot,
    TutorialSlide,
    TutorialShoulderPush,
    TutorialDone
}

public enum Weather {
    FINE,
    RAINY,
    WINDY,
    FOGGY,
    SNOWY
}
