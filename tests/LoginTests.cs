/*
 * Covers device registration, PIN entry and the routing that follows log-in. Start launches the
 * app, optionally as a named device; Top asserts which screen is reached and Type enters digits on
 * a keypad screen. Registration stores an unapproved device, and a new PIN is saved only when it
 * is typed the same twice. After log-in, notifications take precedence over a missing driver
 * signature, which takes precedence over the load list.
 */
using System.Linq;
using CYVOVAN.Mobile.ePOD.ViewModels;
using Plugin.Settings;
using Xunit;

namespace CYVOVAN.Mobile.ePOD.Tests
{
    public class LoginTests : AppTest
    {
        [Fact]
        public void RegisteringTheDeviceOpensAlreadyRegistered()
        {
            Start();
            var screen = Top<RegisterDeviceViewModel>();
            screen.FullName = "Ann Driver";
            screen.Email = "ann@haulers.example";
            screen.PhoneNumber = "5551234567";
            Act(() => screen.RegisterDeviceCommand.Execute(null));
            Top<AlreadyRegisteredViewModel>();
            // The stored device is found by the id kept in settings under the key ePODDeivceID,
            // spelled as written here.
            var device = Data.Devices.Single(d => d.DeviceId == CrossSettings.Current.GetValueOrDefault("ePODDeivceID", "UNK"));
            Assert.Equal("Ann Driver", device.FullName);
            Assert.False(device.Approved);
        }

        [Fact]
        public void TheDemoRegistrationOpensLogin()
        {
            // This name and phone number skip the approval wait and go straight to the log-in
            // screen.
            Start();
            var screen = Top<RegisterDeviceViewModel>();
            screen.FullName = "MOBILEDEMO";
            screen.Email = "demo@haulers.example";
            screen.PhoneNumber = "5552968112";
            Act(() => screen.RegisterDeviceCommand.Execute(null));
            Top<LoginViewModel>();
        }

        [Fact]
        public void AnEmptyRegistrationFieldAlertsTheFirstMissing()
        {
            Start();
            var screen = Top<RegisterDeviceViewModel>();
            // Each attempt alerts only the first empty field, in the order name, email, phone. The
            // loading indicator is left off and the screen stays.
            Act(() => screen.RegisterDeviceCommand.Execute(null));
            screen.FullName = "Ann Driver";
            Act(() => screen.RegisterDeviceCommand.Execute(null));
            screen.Email = "ann@haulers.example";
            Act(() => screen.RegisterDeviceCommand.Execute(null));
            Assert.Equal(new[] { "Full Name was left empty.", "Email was left empty.", "Phone Number was left empty." }, Alerts);
            Assert.False(Dialogs.IsLoading);
            Assert.Same(screen, Top<RegisterDeviceViewModel>());
        }

        [Fact]
        public void EqualPinsAreSentAndThenLogIn()
        {
            // Device DEV-NEWPIN starts on the new-PIN screen. Once both entries match, the PIN is
            // saved for user 84 and that user is logged in. Starting the same device again then
            // goes to the ordinary log-in screen.
            Start("DEV-NEWPIN");
            Type(Top<NewPasswordViewModel>(), "5678");
            Type(Top<ConfirmPasswordViewModel>(), "5678");
            Top<GrabDriverSignatureViewModel>();
            Assert.Equal("5678", Data.Users.Single(u => u.User.UserId == 84).Pin);
            Assert.Equal(84, Utility.Tools.UserInfo.UserId);

            Start("DEV-NEWPIN");
            Type(Top<LoginViewModel>(), "5678");
            Top<GrabDriverSignatureViewModel>();
        }

        [Fact]
        public void UnequalPinsAlertAndGoBackToNewPassword()
        {
            Start("DEV-NEWPIN");
            Type(Top<NewPasswordViewModel>(), "5678");
            // A mismatch returns to the new-PIN screen and leaves the stored PIN null.
            Type(Top<ConfirmPasswordViewModel>(), "5679");
            Top<NewPasswordViewModel>();
            Assert.Equal(new[] { "PINs do not match. Please try again." }, Alerts);
            Assert.Null(Data.Users.Single(u => u.User.UserId == 84).Pin);
        }

        [Fact]
        public void TheKeypadTakesFourDigitsAndDeletes()
        {
            Show<TryAgainLoginViewModel>();
            var keypad = Top<TryAgainLoginViewModel>();
            // A fifth digit is ignored, delete removes the last digit, and delete on an empty
            // keypad does nothing.
            Type(keypad, "12345");
            Assert.Equal("1234", new string(keypad.CoreChars.ToArray()));
            Act(() => keypad.OnDeleteCommand.Execute(null));
            Assert.Equal("123", new string(keypad.CoreChars.ToArray()));
            keypad.CoreChars.Clear();
            Act(() => keypad.OnDeleteCommand.Execute(null));
            Assert.Empty(keypad.CoreChars);
        }

        [Theory]
        [InlineData(true, 234, typeof(NotificationViewModel))]
        [InlineData(false, 0, typeof(GrabDriverSignatureViewModel))]
        [InlineData(false, 234, typeof(SelectLoadViewModel))]
        public void LoggingInRoutesByNotificationsThenSignature(bool notifications, int signatureId, System.Type screen)
        {
            // Any notifications win over a missing signature. With no notifications, a signature
            // id of 0 sends the driver to sign and a non-zero id goes to the loads.
            if (!notifications)
                Driver.User.Notifications.Clear();
            Driver.User.DriverSignatureId = signatureId;
            LogIn();
            Assert.IsType(screen, MvvmCross.Core.ViewModels.MvxPresenter.Top);
            Assert.Equal(83, Utility.Tools.UserInfo.UserId);
        }

        [Fact]
        public void AWrongPinAlertsAndClears()
        {
            Start("DEV-LOGIN");
            var login = Top<LoginViewModel>();
            // A wrong PIN clears the typed digits so the driver starts over on the same screen.
            Type(login, "9999");
            Assert.Equal(new[] { "Invalid login" }, Alerts);
            Assert.Empty(login.CoreChars);
            Assert.Same(login, Top<LoginViewModel>());
        }

        [Fact]
        public void TheDriverSignatureIsSavedThenTheLoadsOpen()
        {
            Driver.User.DriverSignatureId = 0;
            Driver.User.Notifications.Clear();
            LogIn();
            var screen = Top<GrabDriverSignatureViewModel>();
            // An empty signature only alerts. A non-empty one is stored, gives the driver a
            // positive signature id and opens the loads.
            Act(() => screen.SubmitSignature(""));
            Assert.Equal(new[] { "The signature was empty!" }, Alerts);
            Act(() => screen.SubmitSignature("c2lnbmF0dXJl"));
            Top<SelectLoadViewModel>();
            Assert.Equal("c2lnbmF0dXJl", Driver.DriverSignature);
            Assert.True(Driver.User.DriverSignatureId > 0);
        }

    }
}
