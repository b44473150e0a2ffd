/*
 * Enumerations for motor run state, protection status and visibility, and the arrow drawn for a
 * motor's end positions; XMLReader casts parsed integers to MotorArrows, defaulting to ARROW_UP
 * and ARROW_DOWN.
 */
namespace Cyladex.SmartLogic
{
    public enum MotorRunState
    {
        RUN_STATE_OFF = 0x00,
        RUN_STATE_ACTIVE = 0x01,
        RUN_STATE_PASSIVE = 0x02
    }

    /// <summary>
    /// Has no access modifier, so unlike its neighbours it is internal to the assembly.
    /// </summary>
    enum MotorProtectionStatus
    {
        PROTECTION_NOT_APPLICABLE = 0,
        PROTECTION_ON_ACTIVE = 1,
        PROTECTION_ON_PASSIVE = 2,
        PROTECTION_OVERRULE = 3,
        PROTECTION_OFF = 4
    }

    public enum MotorProtectionVisibility
    {
        PROTECTION_NOT_VISIBLE = 0x00,
        PROTECTION_WIND_VISIBLE = 0x01,
        PROTECTION_SUN_VISIBLE = 0x02
    }

    public enum MotorArrows
    {
        ARROW_NONE = 0,
        ARROW_UP = 1,
        ARROW_DOWN = 2,
        ARROW_LEFT = 3,
        ARROW_RIGHT = 4,
        ARROW_OPEN = 5,
        ARROW_CLOSE = 6,
        ARROW_OPEN_VERTICAL = 7,
        ARROW_CLOSE_VERTICAL = 8,
        ARROW_PLUS = 9,
        ARROW_MINUS = 10,
        ARROW_CLOCK_WISE = 11,
        ARROW_COUNTER_CLOCK_WISE = 12
    }
}
