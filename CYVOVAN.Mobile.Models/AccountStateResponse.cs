namespace CYVOVAN.Mobile.Models
{
    public enum AccountStateResponse
    {
        Needs_Registration = 0,
        Needs_Activation = 1,
        Needs_PasswordChanged = 2,
        Needs_Login = 3,
        /// <summary>
        /// Failed is -1, outside the 0 to 4 sequence. Do not use ordering to test for success.
        /// </summary>
        Failed = -1,

        /// <summary>
        /// Apple Mobile Devices (e.g. and the user is using an iphone, ipad, etc.) need to be approved in the Web App.
        /// </summary>
        NEEDS_IOS_APPROVED = 4,

        /// <summary>
        /// The training service answers this for every device; the app then runs as a fixed training user.
        /// </summary>
        Training = 5
    }
}
