/*
 * Base for the app tests. Each instance starts the in-process back office on a free local port,
 * points the settings stub at a fresh temp file, and resets the static state of the dialogs, the
 * presenter and Tools. Test code then drives view models through Act, which runs them under a
 * counting synchronization context, waits until all async work they started is done, and fails on
 * any exception their handlers threw. Dispose stops the server and deletes the settings file.
 * Tests run one at a time (the assembly disables parallelization) because all this state is
 * static.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Acr.UserDialogs;
using BackOffice;
using CYVOVAN.Mobile.ePOD.Example;
using CYVOVAN.Mobile.ePOD.Utility;
using CYVOVAN.Mobile.ePOD.ViewModels;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using MvvmCross.Core.ViewModels;
using Plugin.DeviceInfo;
using Plugin.Geolocator;
using Plugin.Settings;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CYVOVAN.Mobile.ePOD.Tests
{
    /// <summary>
    /// Runs the continuations of the app's async void handlers on the thread pool and counts them,
    /// so a test can wait until everything the app started has finished.
    /// </summary>
    sealed class CountingContext : SynchronizationContext
    {
        /// <summary>
        /// Posted callbacks not yet finished, plus async void methods started under this context
        /// and not yet completed. WaitIdle waits for this to reach 0.
        /// </summary>
        int pending;
        public readonly List<Exception> Errors = new List<Exception>();

        /// <summary>
        /// The async void machinery calls this when such a method starts under this context, and
        /// OperationCompleted when it ends. A handler awaiting an HTTP call therefore stays counted
        /// even while nothing is posted.
        /// </summary>
        public override void OperationStarted() => Interlocked.Increment(ref pending);

        public override void OperationCompleted() => Interlocked.Decrement(ref pending);

        public override void Post(SendOrPostCallback callback, object state)
        {
            // Counted before queueing, so the count can't touch 0 between the post and the
            // callback running.
            Interlocked.Increment(ref pending);
            ThreadPool.QueueUserWorkItem(_ =>
            {
                // Setting the context on the pool thread makes awaits inside the callback post
                // back here, so their continuations stay counted too.
                SetSynchronizationContext(this);
                // Exceptions are collected rather than left to crash the pool thread; Act asserts
                // the list is empty.
                try { callback(state); }
                catch (Exception e) { lock (Errors) Errors.Add(e); }
                finally { Interlocked.Decrement(ref pending); }
            });
        }

        public void WaitIdle()
        {
            // Spins for up to 60 seconds, then throws.
            if (!SpinWait.SpinUntil(() => Volatile.Read(ref pending) == 0, TimeSpan.FromSeconds(60)))
                throw new TimeoutException("The app's handlers did not finish");
        }
    }

    /// <summary>
    /// Starts the back-office replacement on a free 127.0.0.1 port and the app the way the example does.
    /// </summary>
    public abstract class AppTest : IDisposable
    {
        readonly WebApplication office;
        readonly CountingContext context = new CountingContext();
        /// <summary>
        /// A new file per test instance, so a device id written in one test never reaches another.
        /// </summary>
        readonly string settingsFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "epod-test-" + Guid.NewGuid() + ".json");
        protected readonly string ApiUrl;
        protected readonly BackOfficeData Data;
        protected static UserDialogs Dialogs => UserDialogs.Instance;

        protected AppTest(bool training = false)
        {
            // JsonFileSettings reads this variable on every call, so setting it here redirects
            // every read and write for this test.
            Environment.SetEnvironmentVariable("EPOD_SETTINGS_FILE", settingsFile);
            office = BackOfficeServer.Build(training ? new[] { "--urls", "http://127.0.0.1:0", "--training" } : new[] { "--urls", "http://127.0.0.1:0" });
            office.StartAsync().GetAwaiter().GetResult();
            ApiUrl = office.Urls.First() + "/API/";
            Data = office.Services.GetRequiredService<BackOfficeServer>().Data;
            // Fixed to en-US on this thread and on new threads, so money text such as "$350.00"
            // formats the same on any machine.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("en-US");
            // Dialogs, presenter and Tools are static and outlive a test, so each one starts from
            // empty.
            Dialogs.Reset();
            MvxPresenter.Clear();
            Tools.UserInfo = null;
            Tools.IsTraining = false;
            Tools.ViewedNotificationsInSession = false;
            Tools.CurrentDamageList = null;
            Tools.SavedDealerId = 0;
            Tools.VINToRemoveVehicleId = 0;
            Tools.CurrentFragment = Tools.CurrentParent = null;
            Tools.xferObject = null;
            CrossDeviceInfo.Current.Platform = Plugin.DeviceInfo.Abstractions.Platform.Android;
            CrossGeolocator.Current.Position = null;
        }

        /// <summary>
        /// Does what a view would, then waits for what it started.
        /// </summary>
        protected void Act(Action action)
        {
            // The counting context is set only around the action and the previous one restored. If
            // the action throws, the finally restores the context and the exception escapes before
            // WaitIdle.
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            try { action(); }
            finally { SynchronizationContext.SetSynchronizationContext(previous); }
            context.WaitIdle();
            lock (context.Errors) Assert.Empty(context.Errors);
        }

        /// <summary>
        /// Starts the app on a device whose id the settings hold (none: a new device).
        /// </summary>
        protected void Start(string deviceId = null, string apiUrl = null)
        {
            if (deviceId != null)
                CrossSettings.Current.AddOrUpdateValue("ePODDeivceID", deviceId);
            Act(() => Host.StartApp(apiUrl ?? ApiUrl));
        }

        /// <summary>
        /// Fails the test unless the top screen is exactly of type T.
        /// </summary>
        protected static T Top<T>() where T : MvxViewModel => Assert.IsType<T>(MvxPresenter.Top);

        /// <summary>
        /// The most recently opened screen of type T, even if others lie above it; throws if none
        /// is open.
        /// </summary>
        protected static T Open<T>() where T : MvxViewModel => (T)MvxPresenter.Screens.Last(s => s is T);

        protected void Show<T>(object parameters = null) where T : MvxViewModel => Act(() => MvxPresenter.Show(typeof(T), parameters));

        protected static List<string> Alerts => Dialogs.Alerts.Select(a => a.Message).ToList();

        protected UserRecord Driver => Data.Users.Single(u => u.User.UserId == 83);

        protected VehicleRecord Vehicle(int id) => Data.Vehicles.Single(v => v.VehicleId == id);

        /// <summary>
        /// Logs the driver with a PIN in through the Login screen; the notifications screen follows.
        /// </summary>
        protected void LogIn()
        {
            Start("DEV-LOGIN");
            // Ends with the notifications screen on top.
            Type(Top<LoginViewModel>(), "1234");
        }

        /// <summary>
        /// Each character becomes its digit value, for example '4' - '0' = 4, passed to the keypad
        /// command one key at a time within a single Act.
        /// </summary>
        protected void Type(CYVOVAN.Mobile.ePOD.ViewModels.Base.BaseLoginViewModel keypad, string digits) =>
            Act(() => { foreach (var digit in digits) keypad.OnKeyPadCommand.Execute(digit - '0'); });

        public void Dispose()
        {
            // Stops the server before disposing it, then deletes the per-test settings file.
            office.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)office).Dispose();
            System.IO.File.Delete(settingsFile);
        }
    }
}
