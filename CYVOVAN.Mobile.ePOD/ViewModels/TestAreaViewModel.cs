/*
 * Sends the text in Message through LoginService, either to the current user's id or to the fixed
 * truck id 304, and shows an alert after the send completes.
 */
using System;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.IoC;
using CYVOVAN.Mobile.ePOD.ViewModels.Base;

namespace CYVOVAN.Mobile.ePOD.ViewModels
{
    public class TestAreaViewModel : BaseViewModel
    {
        /// <summary>
        /// Holds the text that both send commands pass to LoginService.
        /// </summary>
        private string message;
        public string Message
        {
            get
            {
                return message;
            }

            set
            {
                message = value;
                this.RaisePropertyChanged(() => Message);
            }
        }

        private IMvxCommand onSendMessageCommand;
        public IMvxCommand OnSendMessageCommand
        {
            get
            {
                return onSendMessageCommand ??
                (onSendMessageCommand = new MvxCommand(SendMessage));
            }
        }

        private IMvxCommand onSendTruckMessageCommand;
        public IMvxCommand OnSendTruckMessageCommand
        {
            get
            {
                return onSendTruckMessageCommand ??
                (onSendTruckMessageCommand = new MvxCommand(TruckSendMessage));
            }
        }

        /// <summary>
        /// The alert appears only after the awaited send completes without throwing; an exception
        /// skips it.
        /// </summary>
        public async void SendMessage()
        {
            await LoginService.SendMessageToUser(Message, LoginService.GetCurrentUser().UserId);
            DialogService.Alert("Wait for it!");
        }

        public async void TruckSendMessage()
        {
            await LoginService.SendMessageToTruck(Message, 304);
            DialogService.Alert("Sending to Truck");
        }
    }
}
