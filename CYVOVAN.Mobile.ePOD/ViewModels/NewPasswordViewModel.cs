using System.Linq;
using MvvmCross.Core.ViewModels;
using CYVOVAN.Mobile.Models;
using CYVOVAN.Mobile.ePOD.ViewModels.Base;

namespace CYVOVAN.Mobile.ePOD.ViewModels
{
    public class NewPasswordViewModel : BaseLoginViewModel
    {
        public override void Init(){
            base.Init();
        }

        public override void Submit(){
            // The four digits travel to the confirm screen as plain text under the
            // password parameter name; the input is cleared so that screen starts empty.
            var Passcode = new string(CoreChars.ToArray());
            CoreChars.Clear();
            ShowViewModel<ConfirmPasswordViewModel>(new { password = Passcode });
        }

        

    }
}
