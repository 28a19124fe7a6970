/*
 * Declares eleven named integer flags, numbered consecutively from zero to ten.
 */
namespace Utils
{
    public enum ErrFlags
    {
        /// <summary>
        /// Stop is the enum's default value, because it equals zero.
        /// </summary>
        Stop = 0,
        Info = 1,
        Error = 2,
        Ask = 3,
        YesNoCancel = 4,
        YesNoRetry = 5,
        AbortRetry = 6,
        InputSecondMemberOrNot = 7,
        YesCancel = 8,
        MaleFemale = 9,
        EnterButtonName = 10,
    }
}
