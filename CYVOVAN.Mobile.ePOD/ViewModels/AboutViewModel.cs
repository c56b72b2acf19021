/*
 * View model with no behaviour of its own; Start only defers to the base view model.
 */
using MvvmCross.Platform.IoC;
using MvvmCross.Core.ViewModels;
using CYVOVAN.Mobile.ePOD.ViewModels.Base;

namespace CYVOVAN.Mobile.ePOD.ViewModels
{
    public class AboutViewModel 
        : BaseViewModel
    {
        public override void Start()
        {
            base.Start();
        }
    }
}
