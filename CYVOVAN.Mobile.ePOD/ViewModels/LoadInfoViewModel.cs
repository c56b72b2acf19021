/*
 * Holds one load's details and a byte-array picture for a bound screen, raising change
 * notifications on each set, and forwards its next-status command to an owning
 * LoadDetailsViewModel. Parent must be assigned before the command runs, because CallParent calls
 * it directly. Init registers this instance as Tools.CurrentFragment.
 */
using MvvmCross.Core.ViewModels;
using CYVOVAN.Mobile.Models;
using CYVOVAN.Mobile.ePOD.ViewModels.Base;
using CYVOVAN.Mobile.ePOD.Utility;
using CYVOVAN.Mobile.Models.Models;

namespace CYVOVAN.Mobile.ePOD.ViewModels
{
    public class LoadInfoViewModel : BaseViewModel
    {
        private LoadDetailsModel load;
        private byte[] pic;
        public LoadDetailsViewModel Parent;
        private MvxCommand onNextStatus;

        
        
        public LoadDetailsModel Load { 
          get { return load; } 
          set { load = value; RaisePropertyChanged(() => Load); }
        }
        public byte[] Pic { 
          get { return pic; } 
          set { pic = value; RaisePropertyChanged(() => Pic); }
        }


        public MvxCommand OnNextStatus {
          get {
            // The command is built on first read and the same instance is returned afterwards.
            return this.onNextStatus ?? (this.onNextStatus = new MvxCommand(this.CallParent));
          }
        }

        public void CallParent(){
            Parent.SetNextStatus();
        }

        public void Init(){
          Tools.CurrentFragment = this;
        }
    }
}
