/*
 * Start screen used when the server reports the device as awaiting activation or in training. Init
 * turns off the inherited keypad, then, in training mode only, shows a welcome prompt and moves on
 * to load selection.
 */
using System;
using CYVOVAN.Mobile.Models;
using CYVOVAN.Mobile.ePOD.ViewModels.Base;
using CYVOVAN.Mobile.ePOD.Utility;
using Acr.UserDialogs;

namespace CYVOVAN.Mobile.ePOD.ViewModels
{
    /// <summary>
    /// Already registered view model.
    /// </summary>
    public class AlreadyRegisteredViewModel
        : BaseLoginViewModel
    {
        /// <summary>
        /// Init this instance.
        /// </summary>
        public override void Init()
        {
            base.Init();
            EnableKeyPad = false;
            GoTrain();
        }

        /// <summary>
        /// Goes to the Training Account.
        /// </summary>
        public async void GoTrain()
        {
            if(Tools.IsTraining){
                var config = new ConfirmConfig
                {
                    OkText = "Ok",
                    CancelText = "",
                    Message = "Welcome to the CYVOVAN ePOD marketplace.",
                    Title = "CYVOVAN ePOD"
                };
                await DialogService.ConfirmAsync(config);
                // Because the prompt is awaited first, navigation happens only after the user
                // dismisses it.
                ShowViewModel<SelectLoadViewModel>();
            }
        }
    }
}
