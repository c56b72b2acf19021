/*
 * Lists the signed-in user's notifications and routes each one to the action its type calls for.
 * Init reads Tools.UserInfo.Notifications, counts the required-priority ones, and builds the
 * header and the bound list. It also marks notifications as viewed for the session. An action
 * notification opens a signature or picture screen, or, for acknowledge-only, is resolved at once
 * and this screen reopens with the list the service returns. Going on to load selection is allowed
 * only when Init counted no required notifications.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using MvvmCross.Core.ViewModels;
using CYVOVAN.Mobile.Models.Models;
using CYVOVAN.Mobile.ePOD.ViewModels.Base;
using CYVOVAN.Mobile.Models.Responses;
using CYVOVAN.Mobile.ePOD.Utility;

namespace CYVOVAN.Mobile.ePOD.ViewModels
{
    public class NotificationViewModel : BaseViewModel
    {
        private String headerTitle;
        private int requiredNotificationCount;
        private Notification actionNotification;

        /// <summary>
        /// Neither this setter nor ActionNotification's raises a change notification.
        /// </summary>
        public int RequiredNotificationCount {
            get { return requiredNotificationCount; }
            set { requiredNotificationCount = value; }
        }

        /// <summary>
        /// Must be set before OnActionNotificationCommand executes, because
        /// SelectActionNotification reads its type id without a null check.
        /// </summary>
        public Notification ActionNotification {
            get { return actionNotification; }
            set { actionNotification = value; }
        }

        public String HeaderTitle {
            get { return headerTitle;}
            set {
                headerTitle = value;
                RaisePropertyChanged(() => HeaderTitle);
            }
        }

        private IMvxCommand onOpenSelectLoadCommand;

        public IMvxCommand OnOpenSelectLoadCommand
        {
            get
            {
                return onOpenSelectLoadCommand ?? (onOpenSelectLoadCommand = new MvxCommand(SelectLoad));
            }
        }
        private IMvxCommand onActionNotificationCommand;

        public IMvxCommand OnActionNotificationCommand
        {
            get
            {
                return onActionNotificationCommand ?? (onActionNotificationCommand = new MvxCommand(SelectActionNotification));
            }
        }

        /// <summary>
        /// Unknown type ids fall through to the signature screen, the same as SIGNATURE. The
        /// notification itself is passed as the navigation parameter.
        /// </summary>
        public void SelectActionNotification(){
            switch (actionNotification.NotificationTypeID){
                case (int)NotificationType.SIGNATURE:
                    ShowViewModel<GrabNotificationSignatureViewModel>(ActionNotification);
                    break;
                case (int)NotificationType.PICTURE:
                    ShowViewModel<CaptureNotificationImageViewModel>(ActionNotification);
                    break;
                case (int)NotificationType.ACK_ONLY:
                    SaveAckOnly();
                    break;
                default:
                    ShowViewModel<GrabNotificationSignatureViewModel>(ActionNotification);
                    break;
            }
        }

        /// <summary>
        /// The service's returned list replaces the user's notifications, and a new
        /// NotificationViewModel recounts them in its Init. Errors are caught here because this
        /// method is async void.
        /// </summary>
        public async void SaveAckOnly(){
          try {
            UserNotificationsResponse response = await LoginService.NotificationResolve(ActionNotification, "");
            Tools.UserInfo.Notifications = response.Notifications;
            ShowViewModel<NotificationViewModel>();
          }
          catch (Exception x) {
            DialogService.Alert(x.Message, "Error", "OK");
          }
        }
        private ObservableCollection<Notification> notificationList;

        public ObservableCollection<Notification> NotificationList
        {
          get { return notificationList; }
          set 
          { 
            notificationList = value; 
            RaisePropertyChanged(()=>NotificationList);
          }
        }

        public event EventHandler SelectedChanged;

        private int selected;
        public int Selected{
          get { return selected; }
          set
          {
            // The event fires on every set, even when the value is unchanged, after the
            // property-change notification.
            selected = value;
            RaisePropertyChanged(() => Selected);
            if (this.SelectedChanged != null) {
              this.SelectedChanged(this, EventArgs.Empty);
            }
          }
        }

        public void SelectLoad(){
          // The count is set only in Init. For example, with two required notifications this
          // command does nothing until the screen is rebuilt from a list with none required.
          if (requiredNotificationCount == 0){
            ShowViewModel<SelectLoadViewModel>();
          }
          
        }
        public void Init(){
        
            // Navigation is requested when the list is empty, but Init still goes on. The header
            // then reads "Notifications 0 Completion Required 0".
            if (Tools.UserInfo.Notifications.Count == 0){
              ShowViewModel<SelectLoadViewModel>();
            }
            requiredNotificationCount = Tools.UserInfo.Notifications.Where(x => x.NotificationPriorityTypeID == (int)NotificationPriorityType.REQUIRED).Count();
            // For example, five notifications with two required gives "Notifications 5 Completion
            // Required 2".
            HeaderTitle = String.Format("Notifications {0} Completion Required {1}", Tools.UserInfo.Notifications.Count.ToString(), requiredNotificationCount.ToString());
            // A fresh collection is assigned first so the binding picks it up. Each Add then
            // raises its own collection-changed event.
            NotificationList = new ObservableCollection<Notification>();
            foreach ( Notification n in Tools.UserInfo.Notifications){
              NotificationList.Add(n);
            }
            Tools.ViewedNotificationsInSession = true;
          
        }
        public void OnBack(){

        }
    }
}
