/*
 * Error codes carried as explicit numbers; members are listed out of numeric order, so code must
 * compare values, never declaration positions or ranges of them.
 */
namespace Jalvoria.Core.Helpers
{
    public enum ErrorCode
    {
        UsernameAlreadyExist = 105,
        EmailAlreadyExist = 104,
        InvalidVerificationCode = 111,
        OnBoardingAlreadyCompleted = 109,
        UserNotFound = 101,
        InvalidPassworRecoveryCode = 102,
        ChangePasswordFailed = 103,
        UsernameNotFound = 112,
        InvalidUsernameOrPassword = 113,
        UserLockedOut = 114,
        UserNotApproved = 115,
        InvalidStudyID = 122,
        StudyUsersLimitReached = 123,
        ParticipationEnded = 124,
        InvalidAppSettingsExist = 106,
        ServerFallToConnectAppinDB = 107
    }
}
