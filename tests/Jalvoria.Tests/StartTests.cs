using Xunit;

namespace Jalvoria.Tests
{
    /// <summary>Jobs S01-S21: the start, login and account.</summary>
    public class StartTests
    {
        [Fact]
        public void S01_LaunchShowsTheTokenLoginScreen()
        {
            using var phone = new Phone();

            Assert.Contains("(TokenLoginView)", phone.Screen);
            Assert.Contains("field \"StudyIDPlaceholder\"", phone.Screen);
            Assert.Contains("password \"TokenLoginViewLoginPlaceholder\"", phone.Screen);
            Assert.Contains("button: ButtonLogin", phone.Screen);
        }

        [Fact]
        public void S03_LogInWithStudyIdAndTokenGoesToTheConsents()
        {
            using var phone = new Phone();

            var screen = phone.LogIn();

            Assert.Contains("(AppConsentView)", screen);
            Assert.NotNull(phone.Store.Users.Find(u => u.Username == "participant-4821").LastLogin);
        }

        [Fact]
        public void S03_WrongStudyIdShowsTheStudyIdError()
        {
            using var phone = new Phone();

            var screen = phone.LogIn(studyId: "JALV-STUDY-99");

            Assert.Contains("(TokenLoginView)", screen);
            Assert.Contains("ErrorInvalidStudyID", screen);
        }
    }
}
