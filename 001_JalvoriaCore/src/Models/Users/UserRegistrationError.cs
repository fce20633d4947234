namespace Jalvoria.Core.Models.Users
{
    /// <summary>
    /// Handed to the login page when registration fails because the e-mail or username is taken.
    /// </summary>
    public class UserRegistrationError
    {
        public UserRegistrationError()
        {
            Email = string.Empty;
            Username = string.Empty;
            Error = new CustomError();
        }

        public string Email { get; set; }
        public string Username { get; set; }
        public CustomError Error { get; set; }
    }
}
