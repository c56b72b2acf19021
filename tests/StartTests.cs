/*
 * Covers app startup and service failover. Start seeds a stored device id and boots the app; the
 * first screen depends on the state the test backend reports for that id. ClosedPort is a loopback
 * address that gives no answer, so a test can make the primary or failover endpoint fail. The
 * failover tests check that Tools.url_endpoint is switched to the working address after a failed
 * call. TrainingStartTests builds the harness in training mode.
 */
using System.Linq;
using CYVOVAN.Mobile.ePOD.Services;
using CYVOVAN.Mobile.ePOD.Utility;
using CYVOVAN.Mobile.ePOD.ViewModels;
using CYVOVAN.Mobile.Models;
using MvvmCross.Core.ViewModels;
using Plugin.Settings;
using Xunit;

namespace CYVOVAN.Mobile.ePOD.Tests
{
    public class StartTests : AppTest
    {
        const string ClosedPort = "http://127.0.0.1:9/API/";

        [Theory]
        [InlineData(null, typeof(RegisterDeviceViewModel))]
        [InlineData("DEV-PENDING", typeof(AlreadyRegisteredViewModel))]
        [InlineData("DEV-NEWPIN", typeof(NewPasswordViewModel))]
        [InlineData("DEV-LOGIN", typeof(LoginViewModel))]
        public void StartShowsTheScreenForTheDeviceState(string deviceId, System.Type screen)
        {
            Tools.IsTraining = true;
            Start(deviceId);
            Assert.IsType(screen, MvxPresenter.Top);
            Assert.False(Tools.IsTraining);
            Assert.NotEqual("UNK", CrossSettings.Current.GetValueOrDefault("ePODDeivceID", "UNK"));
        }

        [Fact]
        public void StartWithNoAnswerShowsTryAgain()
        {
            // Primary and failover are both closed, so startup lands on TryAgainLogin with its
            // keypad disabled.
            Tools.failover_url_endpoint = ClosedPort;
            Start("DEV-LOGIN", ClosedPort);
            Assert.False(Top<TryAgainLoginViewModel>().EnableKeyPad);
        }

        [Fact]
        public void StartFailsOverToTheMetadataAddress()
        {
            CrossSettings.Current.AddOrUpdateValue("ePODDeivceID", "DEV-LOGIN");
            // The app is built by hand, inside one Act, so the primary can be closed and the
            // failover pointed at the live test API before App is constructed and started.
            Act(() =>
            {
                Tools.url_endpoint = ClosedPort;
                Tools.failover_url_endpoint = ApiUrl;
                new App();
                MvvmCross.Platform.Mvx.Resolve<IMvxAppStart>().Start();
            });
            Top<LoginViewModel>();
            Assert.Equal(ApiUrl, Tools.url_endpoint);
        }

        [Fact]
        public void ServiceCallFailsOverAndRetries()
        {
            // A call whose primary is closed is retried on the failover and still returns user
            // 2180's trucks, 304 and 305.
            LogIn();
            Tools.url_endpoint = ClosedPort;
            var trucks = new LoginService().GetUserTrucks(2180).GetAwaiter().GetResult();
            Assert.Equal(new[] { "304", "305" }, trucks.Trucks.Select(t => t.TruckNumber));
            Assert.Equal(ApiUrl, Tools.url_endpoint);
        }

        [Fact]
        public void GetMetaDataAnswersEmptyWhenTheFailoverFails()
        {
            // When the failover also fails, GetMetaData returns an answer with null MetaDatas
            // instead of throwing.
            Tools.failover_url_endpoint = ClosedPort;
            var answer = new LoginService().GetMetaData("test").GetAwaiter().GetResult();
            Assert.Null(answer.MetaDatas);
        }

        [Fact]
        public void NonOkAnswersBecomeTheMessagesTheScreensShow()
        {
            // Non-OK answers are thrown as exceptions whose Message is the server text. UserInfo
            // is set to the driver only before the status-change call.
            Start("DEV-LOGIN");
            var loads = new LoadService();
            Assert.Equal("Invalid Load", Assert.ThrowsAny<System.Exception>(() => loads.GetLoads(77, 2180).GetAwaiter().GetResult()).Message);
            Assert.Equal("Invalid login", Assert.ThrowsAny<System.Exception>(() => new LoginService().LoginUser("0000", "DEV-LOGIN").GetAwaiter().GetResult()).Message);
            Tools.UserInfo = Driver.User;
            Assert.Equal("Load not found", Assert.ThrowsAny<System.Exception>(() => loads.ChangeLoadStatus(4242, System.DateTime.UtcNow, TruckDispatchStatusType.LOAD_DISPATCHED).GetAwaiter().GetResult()).Message);
        }

        [Theory]
        [InlineData(AccountStateResponse.Needs_Registration, typeof(RegisterDeviceViewModel))]
        [InlineData(AccountStateResponse.Needs_Activation, typeof(AlreadyRegisteredViewModel))]
        [InlineData(AccountStateResponse.Needs_PasswordChanged, typeof(NewPasswordViewModel))]
        [InlineData(AccountStateResponse.Needs_Login, typeof(LoginViewModel))]
        [InlineData(AccountStateResponse.Failed, typeof(TryAgainLoginViewModel))]
        public void ChangeViewRoutesAState(AccountStateResponse state, System.Type screen)
        {
            // Started as DEV-LOGIN so a login screen exists to call ChangeView on; Failed routes
            // to TryAgainLogin.
            Start("DEV-LOGIN");
            Act(() => Top<LoginViewModel>().ChangeView(state));
            Assert.IsType(screen, MvxPresenter.Top);
        }
    }

    public class TrainingStartTests : AppTest
    {
        /// <summary>
        /// Passes training mode to the harness for every test in this class.
        /// </summary>
        public TrainingStartTests() : base(training: true)
        { }

        [Fact]
        public void TrainingStartWelcomesTheFixedUserThenShowsTheLoads()
        {
            // With no device id, training start stacks AlreadyRegistered then SelectLoad, shows
            // one welcome confirm, keeps training on, logs in as user 83 and lists three loads.
            Start();
            Assert.Equal(new[] { typeof(AlreadyRegisteredViewModel), typeof(SelectLoadViewModel) }, MvxPresenter.Screens.Select(s => s.GetType()));
            Assert.Equal("Welcome to the CYVOVAN ePOD marketplace.", Dialogs.Confirms.Single().Message);
            Assert.True(Tools.IsTraining);
            Assert.Equal(83, Tools.UserInfo.UserId);
            var loads = Top<SelectLoadViewModel>();
            Act(loads.Setup);
            Assert.Equal(3, loads.LoadList.Count);
        }
    }
}
