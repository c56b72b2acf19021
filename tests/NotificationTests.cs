/*
 * Tests the notification screen shown after log-in and the actions that resolve each notification.
 * Resolve picks a notification by id and runs the action command, which opens a signature or
 * picture capture screen or resolves an acknowledgement at once. The header counts the remaining
 * notifications and those that must be completed. The last class checks the test area screen's two
 * message commands.
 */
using System.Linq;
using CYVOVAN.Mobile.ePOD.Utility;
using CYVOVAN.Mobile.ePOD.ViewModels;
using CYVOVAN.Mobile.Models.Models;
using Xunit;

namespace CYVOVAN.Mobile.ePOD.Tests
{
    public class NotificationTests : AppTest
    {
        NotificationViewModel OpenNotifications()
        {
            LogIn();
            return Top<NotificationViewModel>();
        }

        /// <summary>
        /// Single throws if the id is not in the screen's list, so the id must be one the screen
        /// has loaded.
        /// </summary>
        void Resolve(NotificationViewModel screen, int notificationId)
        {
            screen.ActionNotification = screen.NotificationList.Single(n => n.NotificationID == notificationId);
            Act(() => screen.OnActionNotificationCommand.Execute(null));
        }

        [Fact]
        public void ARequiredSignatureBlocksTheLoadsUntilItIsSigned()
        {
            var screen = OpenNotifications();
            // The seeded driver has two notifications, one of which must be completed. Opening the
            // screen sets the session flag, and the load list stays blocked while a required
            // notification is open.
            Assert.Equal("Notifications 2 Completion Required 1", screen.HeaderTitle);
            Assert.True(Tools.ViewedNotificationsInSession);
            Act(() => screen.OnOpenSelectLoadCommand.Execute(null));
            Assert.Same(screen, Top<NotificationViewModel>());

            Resolve(screen, 1);
            var sign = Top<GrabNotificationSignatureViewModel>();
            Assert.Equal(1, sign.ActionNotification.NotificationID);
            Act(() => sign.SubmitSignature("c2lnbg=="));
            // The signature is recorded as the resolved notification's document image. The screen
            // then reopens with both counts reduced by one.
            Assert.Equal("c2lnbg==", Driver.Resolved.Single().DocumentImage.base64);

            var after = Top<NotificationViewModel>();
            Assert.Equal("Notifications 1 Completion Required 0", after.HeaderTitle);
            Act(() => after.OnOpenSelectLoadCommand.Execute(null));
            Top<SelectLoadViewModel>();
        }

        [Fact]
        public void AnAcknowledgementIsResolvedAtOnceAndTheLastOneOpensTheLoads()
        {
            Driver.User.Notifications.RemoveAt(0);
            var screen = OpenNotifications();
            var acknowledgement = Driver.User.Notifications.Single();
            // Clearing the user's notifications after the screen has built its list makes the
            // action fail with a not-found alert. The action therefore checks the user's current
            // notifications and not only the screen's list.
            Driver.User.Notifications.Clear();
            Resolve(screen, 2);
            Assert.Equal(new[] { "Notification not found" }, Alerts);
            Assert.Same(screen, Top<NotificationViewModel>());

            Driver.User.Notifications.Add(acknowledgement);
            // Resolving the only remaining acknowledgement removes it from the user and goes
            // straight to the load list.
            Resolve(screen, 2);
            Assert.Equal(2, Driver.Resolved.Single().NotificationID);
            Assert.Empty(Tools.UserInfo.Notifications);
            Top<SelectLoadViewModel>();
        }

        [Fact]
        public void APictureRequestNeedsARealPicture()
        {
            var picture = new Notification { NotificationID = 3, NotificationName = "Photo of the bill of lading", NotificationTypeID = (int)NotificationType.PICTURE, NotificationPriorityTypeID = 1 };
            Driver.User.Notifications.Add(picture);
            var screen = OpenNotifications();
            Resolve(screen, 3);
            var capture = Top<CaptureNotificationImageViewModel>();
            Assert.Equal(3, capture.ActionNotification.NotificationID);
            // An empty full-size image is refused with an alert. Once a valid picture is sent, the
            // header is back to the seeded counts of 2 and 1 required.
            capture.FullSizeBase64 = "";
            Act(() => capture.OnSubmitCommand.Execute(null));
            Assert.Equal(new[] { "A valid picture is required for this notification." }, Alerts);
            capture.FullSizeBase64 = "cGljdHVyZQ==";
            Act(() => capture.OnSubmitCommand.Execute(null));
            Assert.Equal("cGljdHVyZQ==", Driver.Resolved.Single().DocumentImage.base64);
            Assert.Equal("Notifications 2 Completion Required 1", Top<NotificationViewModel>().HeaderTitle);
        }
    }

    public class TestAreaTests : AppTest
    {
        [Fact]
        public void MessagesGoToTheCurrentUserAndToTruck304()
        {
            LogIn();
            Show<TestAreaViewModel>();
            var screen = Top<TestAreaViewModel>();
            screen.Message = "Call dispatch";
            Act(() => screen.OnSendMessageCommand.Execute(null));
            screen.Message = "Truck check";
            Act(() => screen.OnSendTruckMessageCommand.Execute(null));
            Assert.Equal(new[] { "Call dispatch", "Truck check" }, Driver.Messages);
            Assert.Equal(new[] { "Wait for it!", "Sending to Truck" }, Alerts);
        }
    }
}
