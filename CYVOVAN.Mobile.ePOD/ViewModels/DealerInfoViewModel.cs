/*
 * Child view model for one dealer shown inside LoadDetailsViewModel. Setting Dealer also refreshes
 * the formatted Location, and both commands hand their work back to the view model held in Parent.
 */
using MvvmCross.Core.ViewModels;
using CYVOVAN.Mobile.ePOD.Utility;
using CYVOVAN.Mobile.ePOD.ViewModels.Base;
using CYVOVAN.Mobile.Models;

namespace CYVOVAN.Mobile.ePOD.ViewModels
{
    public class DealerInfoViewModel : BaseViewModel
    {
        private LoadDealerModel dealer;
        public LoadDealerModel Dealer
        {
            get { return dealer; }
            set { dealer = value; RaisePropertyChanged(() => Dealer);
                // Keeps Location in step with Dealer by formatting city, state and ZIP on each
                // assignment.
                Location = string.Format("{0}, {1} {2}",value.DealerCity, value.DealerState, value.DealerZIP);
            }
        }

        private string location;
        public string Location
        {
            get { return location; }
            set { location = value; RaisePropertyChanged(() => Location); }
        }

        /// <summary>
        /// Must be assigned before either command runs, since both call through it directly.
        /// </summary>
        public LoadDetailsViewModel Parent;

        private MvvmCross.Core.ViewModels.MvxCommand onNextStatus;
        public MvxCommand OnNextStatus
        {
            get
            {
                return onNextStatus ??
                    (onNextStatus = new MvxCommand(CallParent));
            }
        }

        private MvvmCross.Core.ViewModels.MvxCommand onDealerDetailInfoCommand;
        public MvxCommand OnDealerDetailInfoCommand
        {
            get
            {
                return onDealerDetailInfoCommand ??
                    (onDealerDetailInfoCommand = new MvxCommand(CallParentDealerDetailInfo));
            }
        }

        public void CallParent()
        {
            Parent.SetNextStatus();
        }

        public void CallParentDealerDetailInfo()
        {
            // Passes the dealer backing field, so the parent gets whatever Dealer was last set to.
            Parent.SetDroidDealer(dealer);
        }

        public void Init()
        {
            // Registers this instance as the current fragment in the shared Tools state when it is
            // initialised.
            Tools.CurrentFragment = this;
        }
    }
}
