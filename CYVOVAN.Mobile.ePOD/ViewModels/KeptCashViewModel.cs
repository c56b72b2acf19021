/*
 * Lets the user choose which accepted vehicles keep cash. The parent delivery-acceptance view
 * model owns the vehicle list and computes the total to collect. Init registers this view model
 * and its parent through Tools, then runs the select-all handler once. Each change, whether bulk
 * or per vehicle, recalculates the displayed amount.
 */
using System;
using Acr.UserDialogs;
using MvvmCross.Core.ViewModels;
using Plugin.Settings.Abstractions;
using CYVOVAN.Mobile.Models;
using CYVOVAN.Mobile.ePOD.Utility;
using CYVOVAN.Mobile.ePOD.ViewModels.Base;

namespace CYVOVAN.Mobile.ePOD.ViewModels
{
	public class KeptCashViewModel : BaseViewModel
	{
		DeliveryAcceptanceMainViewModel parent;
		public DeliveryAcceptanceMainViewModel Parent
		{
			get { return parent; }
			set
			{
				parent = value;
				RaisePropertyChanged(() => Parent);
			}
		}

		string keptCashCountDisplay;
		public string KeptCashCountDisplay
		{
			get { return keptCashCountDisplay; }
			set
			{
				keptCashCountDisplay = value;
				RaisePropertyChanged(() => KeptCashCountDisplay);
			}
		}

		bool isSelectAll;
		public bool IsSelectAll
		{
			get { return isSelectAll; }
			set
			{
				isSelectAll = value;
				RaisePropertyChanged(() => IsSelectAll);
				RaisePropertyChanged(() => SelectAllDisplay);
			}
		}

		public string SelectAllDisplay
		{
			get
			{
				if (isSelectAll)
					return "Clear All";
				return "Select All";
			}
		}

		public void Init()
		{
			isSelectAll = false;

			Tools.CurrentFragment = this;
			Parent = Tools.CurrentParent as DeliveryAcceptanceMainViewModel;
			// Because isSelectAll was just reset to false, this call marks every accepted vehicle
			// as kept and leaves IsSelectAll true.
			SelectAllKeptCash_Clicked();
		}

		MvxCommand onSelectAllKeptCashCommand;
		public MvxCommand OnSelectAllKeptCashCommand
		{
			get { return onSelectAllKeptCashCommand ?? (onSelectAllKeptCashCommand = new MvxCommand(SelectAllKeptCash_Clicked)); }
		}

		public void SelectAllKeptCash_Clicked()
		{
			// Vehicles that are not accepted are always cleared. Accepted ones take the opposite
			// of the current flag, so false makes them all kept.
			foreach (LoadVehicleModel lvm in Parent.Vehicles)
			{
				if (lvm.IsAccepted)
					lvm.IsKeptCash = !isSelectAll;
				else
					lvm.IsKeptCash = false;
			}
			RecalcKeptCash();

			// Flipped after the loop, so the button label names the next action.
			IsSelectAll = !isSelectAll;
		}

		MvxCommand onSubmitCommand;
		public MvxCommand OnSubmitCommand
		{
			get { return onSubmitCommand ?? (onSubmitCommand = new MvxCommand(OnSubmit_Clicked)); }
		}

		public void OnSubmit_Clicked()
		{
			BackPressed();
		}

		MvxCommand<LoadVehicleModel> onKeptCashToggled;
		public MvxCommand<LoadVehicleModel> OnKeptCashToggled
		{
			get { return onKeptCashToggled ?? (onKeptCashToggled = new MvxCommand<LoadVehicleModel>(KeptCash_Clicked)); }
		}

		public async void KeptCash_Clicked(LoadVehicleModel veh)
		{
			if (veh.IsAccepted)
			{
				// A confirmed dialog flips the flag, and a declined one leaves it at its current
				// value.
				if(!veh.IsKeptCash)
				{
					if (await Parent.ConfirmKeptCash())
						veh.IsKeptCash = true;
					else
						veh.IsKeptCash = false;
				}
				else
				{
					if (await Parent.ConfirmNOKeptCash())
						veh.IsKeptCash = false;
					else
						veh.IsKeptCash = true;
				}
			}
			else
			{
				await Parent.VinIsNotAccepted();
			}

			// Runs even for a vehicle that is not accepted, after its notice is shown.
			RecalcKeptCash();
		}

		void RecalcKeptCash()
		{
			var total = Parent.UpdateKeptCashAmount();
			// The C format uses the current culture's currency.
			KeptCashCountDisplay = string.Format("Driver should collect: {0:C}", total);
		}

		public void BackPressed()
		{
			// Android goes through the parent's back handling, and other platforms close this view
			// model directly.
			if (Plugin.DeviceInfo.CrossDeviceInfo.Current.Platform == Plugin.DeviceInfo.Abstractions.Platform.Android)
				Parent.OnBackPressed();
			else
				BackPressediOS();
		}
		public void BackPressediOS()
		{
			Close(this);
		}
	}
}
