/*
 * Row view model for one vehicle of a load. Setting Vehicle builds the two display lines. Its
 * commands open the inspection screen or ask the parent LoadDetailsViewModel to remove the
 * vehicle, so Parent must be set before either command runs.
 */
using System;
using MvvmCross.Core.ViewModels;
using CYVOVAN.Mobile.ePOD.ViewModels.Base;
using CYVOVAN.Mobile.Models;

namespace CYVOVAN.Mobile.ePOD.ViewModels
{
	public class VehicleInfoViewModel : BaseViewModel
	{
		LoadVehicleModel vehicle;
		string line1Text;
		string line2Text;
		int truckDispatchId;
		string dispatchStatus;

		public LoadDetailsViewModel Parent;
		MvxCommand onViewInspectionCommand;
		MvxCommand onDeleteVehicle;

		public LoadVehicleModel Vehicle
		{
			get { return vehicle; }
			set
			{
				vehicle = value;
				RaisePropertyChanged(() => Vehicle);
				// For a Rate of 350 the last field reads $350. The setter needs a non-null vehicle
				// and a non-null Status.
				Line1Text = string.Format("{0} | {1} | {2} | ${3}", value.Model, value.VehicleType, value.Status, value.Rate.ToString());
				// Both branches show just the VIN.
				if (value.Status.Equals("Dispatch") || value.Status.Equals("Delivery"))
				{
					Line2Text = string.Format("{0}", value.VIN);
				}
				else
				{
					Line2Text = string.Format("{0}", value.VIN);
				}

			}
		}

		public string Line1Text
		{
			get { return line1Text; }
			set
			{
				line1Text = value;
				RaisePropertyChanged(() => Line1Text);
			}
		}

		public string Line2Text
		{
			get { return line2Text; }
			set
			{
				line2Text = value;
				RaisePropertyChanged(() => Line2Text);
			}
		}

		public int TruckDispatchId
		{
			get { return truckDispatchId; }
			set
			{
				truckDispatchId = value;
				RaisePropertyChanged(() => TruckDispatchId);

			}
		}
		public string DispatchStatus
		{
			get { return dispatchStatus; }
			set
			{
				dispatchStatus = value;
				RaisePropertyChanged(() => DispatchStatus);
			}
		}
		public MvxCommand OnViewInspectionCommand => onViewInspectionCommand ?? (onViewInspectionCommand = new MvxCommand(OnViewInspection));

		public void OnViewInspection()
		{
			bool bRemovableFromLoad = false;
			// Removal is offered only when the vehicle is not in Dispatch status and the load
			// allows damaged VINs to be removed.
			if (vehicle.VehicleStatusId != (int)VehicleStatusType.Dispatch)//	Not allow to delete a VIN, while the truck has gone pass the yard
			{
				bRemovableFromLoad = Parent.LoadDetails.CanDamagedVINBeRemovedFromLoad;
			}
			// The anonymous object's properties become the navigation parameters of
			// InspectionViewModel.
			ShowViewModel<InspectionViewModel>(new { Vehicle.VehicleId, Vehicle.VIN, Vehicle.Model, canBeRemovedFromLoad = bRemovableFromLoad, Parent });
		}

		/// <summary>
		/// The command binds to the parameterless overload, which removes this row's own vehicle.
		/// </summary>
		public MvxCommand OnDeleteVehicle => onDeleteVehicle ?? (onDeleteVehicle = new MvxCommand(CallParentDeleteVehicle));

		public void CallParentDeleteVehicle()
		{
			Parent.RemoveVehicleFromLoad(Vehicle.VehicleId);
		}

		public void CallParentDeleteVehicle(int vehicleId)
		{
			Parent.RemoveVehicleFromLoad(vehicleId);
			// Clears the shared pending-removal id once the parent has been told.
			Utility.Tools.VINToRemoveVehicleId = 0;
		}

		public void Init()
		{
			Utility.Tools.CurrentFragment = this;
		}
	}
}
