/*
 * Drives a screen for viewing, adding, deleting and submitting damage inspections for one vehicle,
 * using MvvmCross bindings and Acr.UserDialogs dialogs. Init stores the vehicle details and calls
 * Setup. Setup fetches the lookup lists and existing inspections from the load service, appends
 * one blank inspection and selects it. Assigning SelectedInspection copies its ids, description
 * and image data into the bound properties, and each of those setters writes its value back into
 * the selected InspectionModel, so edits on screen land directly in the Inspections list.
 * OnSubmit_Clicked validates and confirms, then sends the whole list to the service and closes the
 * view.
 */
namespace CYVOVAN.Mobile.ePOD.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using Acr.UserDialogs;

    using MvvmCross.Core.ViewModels;

    using CYVOVAN.Mobile.ePOD.Interfaces;
    using CYVOVAN.Mobile.ePOD.ViewModels.Base;
    using CYVOVAN.Mobile.ePOD.Utility;
    using CYVOVAN.Mobile.Models;

    /// <summary>
    /// View model whose Curr* and image properties act as an editable window onto whichever
    /// InspectionModel is currently selected in Inspections.
    /// </summary>
    public class InspectionViewModel : BaseViewModel
    {
        /// <summary>
        /// These limits start at fixed defaults, but the SelectedInspection setter overwrites both
        /// with the values carried by each inspection it loads.
        /// </summary>
        private int maxTNInspectionImageSize = 40;
        private int maxFullSizeInspectionImageSize = 400;
        private readonly ILoadService loadService;
        /// <summary>
        /// Owning load-details view model, assigned in Init.
        /// </summary>
        public LoadDetailsViewModel Parent;
        private int vehicleId;
        private string inspectionImageURL;
        private int imageId;
        private ObservableCollection<InspectionTypeModel> inspectionTypes;
        private InspectionTypeModel currInspectionType;
        private ObservableCollection<DamageAreaModel> damageArea;
        private DamageAreaModel currDamageArea;
        private ObservableCollection<DamageTypeModel> damageType;
        private DamageTypeModel currDamageType;
        private ObservableCollection<DamageCodeModel> damageSeverity;
        private DamageCodeModel currDamageSeverity;
        private string description;
        /// <summary>
        /// Holds the thumbnail data shown on screen. The Base64 setter replaces an empty value with
        /// noImage, so after any assignment this never stays empty.
        /// </summary>
        private string base64 = "";
        private string fullSizeBase64 = "";

        private MvxCommand onSubmitCommand;

        private MvxCommand onNextCommand;
        /// <summary>
        /// Both navigation flags are recomputed by CheckButtonEnabled after every change of
        /// selection.
        /// </summary>
        private bool onNextEnabled;
        private MvxCommand onPrevCommand;

        private bool onPrevEnabled;
        private MvxCommand onDeleteCommand;
        private MvxCommand onCameraCommand;

        private ObservableCollection<InspectionModel> inspections;
        /// <summary>
        /// Zero-based position in Inspections. The SelectedIndex property reads it back one-based.
        /// </summary>
        private int selectedIndex;
        private InspectionModel selectedInspection;
        private int inspectionCount;

        private string vin;
        private string model;
        private bool canBeRemovedFromLoad;

        public int VehicleId
        {
            get { return this.vehicleId; }
            set
            {
                this.vehicleId = value;
                RaisePropertyChanged(() => VehicleId);
            }
        }

        public string InspectionImageURL
        {
            get { return this.inspectionImageURL; }
            set
            {
                this.inspectionImageURL = value;
            }
        }

        public int MaxTNInspectionImageSize
        {
            get { return this.maxTNInspectionImageSize; }
            set
            {
                this.maxTNInspectionImageSize = value;
            }
        }

        public int MaxFullSizeInspectionImageSize
        {
            get { return this.maxFullSizeInspectionImageSize; }
            set
            {
                this.maxFullSizeInspectionImageSize = value;
            }
        }

        public string Base64
        {
            get { return this.base64; }
            set
            {
                this.base64 = value;
                // Substituting noImage means an empty thumbnail never reaches the model through
                // this setter, which keeps the missing-picture test in OnSubmit_Clicked
                // consistent. The setter expects a non-null value and an already assigned
                // SelectedInspection.
                if(this.base64.Length == 0)
                {
                    this.base64 = noImage;
                }
                // Writing through to the model is what makes a new thumbnail part of the data sent
                // on submit.
                this.SelectedInspection.PrimaryTNImageBase64Data = this.base64;
                RaisePropertyChanged(() => Base64);
            }
        }

        public string FullSizeBase64
        {
            get { return this.fullSizeBase64; }
            set
            {
                this.fullSizeBase64 = value;
                // Same empty-to-noImage substitution as Base64, applied to the full-size image. No
                // change notification is raised here.
                if (this.fullSizeBase64.Length == 0)
                {
                    this.fullSizeBase64 = noImage;
                }
                this.SelectedInspection.PrimaryImageBase64Data = this.fullSizeBase64;
            }
        }

        public int ImageId
        {
            get { return this.imageId; }
            set
            {
                this.imageId = value;
            }
        }

        public ObservableCollection<InspectionTypeModel> InspectionTypes
        {  
            get { return this.inspectionTypes; }
            set
            {
                this.inspectionTypes = value;
                RaisePropertyChanged(() => InspectionTypes);
            }
        }

        public InspectionTypeModel CurrInspectionType
        {
            get{ return this.currInspectionType; }
            set
            {
                this.currInspectionType = value;
                RaisePropertyChanged(() => CurrInspectionType);
                // Like the other Curr* setters, this writes the chosen id into SelectedInspection,
                // so it must only run after selectedInspection has been assigned. When called from
                // the SelectedInspection setter it writes back the id it just read.
                this.SelectedInspection.InspectionTypeId = value.InspectionTypeId;
            } 
        }



        public ObservableCollection<DamageAreaModel> DamageArea
        {
            get { return this.damageArea; }
            set
            {
                this.damageArea = value;
                RaisePropertyChanged(() => DamageArea);
            }
        }

        public DamageAreaModel CurrDamageArea
        {
            get { return this.currDamageArea; }
            set
            {
                this.currDamageArea = value;
                RaisePropertyChanged(() => CurrDamageArea);
                this.SelectedInspection.DamageAreaId = value.DamageAreaId;
            }
        }

        public ObservableCollection<DamageTypeModel> DamageType
        {
            get { return this.damageType; }
            set
            {
                this.damageType = value;
                RaisePropertyChanged(() => DamageType);
            }
        }

        public DamageTypeModel CurrDamageType
        {
            get { return this.currDamageType; }
            set
            {
                this.currDamageType = value;
                RaisePropertyChanged(() => CurrDamageType);
                this.SelectedInspection.DamageTypeId = value.DamageTypeId;
            }
        }
        
        public ObservableCollection<DamageCodeModel> DamageSeverity
        {
            get { return this.damageSeverity; }
            set
            {
                this.damageSeverity = value;
                RaisePropertyChanged(() => DamageSeverity);
            }
        }

        public DamageCodeModel CurrDamageSeverity
        {
            get { return this.currDamageSeverity; }
            set
            {
                this.currDamageSeverity = value;
                RaisePropertyChanged(() => CurrDamageSeverity);
                this.SelectedInspection.DamageCodeId = value.DamageCodeId;
            }
        }

        public string Description
        {
            get { return description; }
            set
            {
                this.description = value;
                RaisePropertyChanged(() => Description);
                // Keeps the model's description in step with the text box, so typed text is
                // included on submit.
                this.SelectedInspection.InspectionDesc = value;
            }
        }

        public MvxCommand OnSubmitCommand
        {
            get
            {
                // Commands are created lazily on first read and then reused; OnCameraCommand and
                // the others follow the same pattern.
                return this.onSubmitCommand ?? (this.onSubmitCommand= new MvxCommand(this.OnSubmit_Clicked));
            }
        }
        
        public MvxCommand OnNextCommand
        {
            get
            {
                return this.onNextCommand ?? (this.onNextCommand= new MvxCommand(this.OnNext_Click));
            }
        }

        public bool OnNextEnabled
        {
            get { return this.onNextEnabled; }
            set
            {
                this.onNextEnabled = value;
                RaisePropertyChanged(() => this.OnNextEnabled);
            }
        }

        public MvxCommand OnPrevCommand
        {
            get
            {
                return this.onPrevCommand ?? (this.onPrevCommand= new MvxCommand(this.OnPrev_Click));
            }
        }

        public bool OnPrevEnabled
        {
            get { return this.onPrevEnabled; }
            set
            {
                this.onPrevEnabled = value;
                RaisePropertyChanged(() => this.OnPrevEnabled);
            }
        }

        public MvxCommand OnDeleteCommand
        {
            get
            {
                return this.onDeleteCommand ?? (this.onDeleteCommand= new MvxCommand(this.OnDelete_Click));
            }
        }

        public MvxCommand OnCameraCommand
        {
            get
            {
                return this.onCameraCommand ?? (this.onCameraCommand= new MvxCommand(this.OnTakePicture_Click));
            }
        }

        public ObservableCollection<InspectionModel> Inspections
        {
            get { return this.inspections; }
            set
            {
                this.inspections = value;
                RaisePropertyChanged(() => Inspections);
            }
        }

        public int SelectedIndex
        {
            // Example: after Setup with three loaded inspections plus the appended blank one, the
            // field is 3 and this returns 4, a one-based position that can sit beside
            // InspectionCount (4).
            get { return this.selectedIndex+1; }
            set
            {
                // The setter takes a zero-based index, unlike the getter. OnNext_Click and
                // OnPrev_Click therefore compute from the field, not from this property.
                this.selectedIndex = value;
                RaisePropertyChanged(() => SelectedIndex);
                // The indexer throws ArgumentOutOfRangeException for a position outside the list.
                // The enabled flags from CheckButtonEnabled keep navigation inside it.
                SelectedInspection = Inspections[value];
            }
        }

        public InspectionModel SelectedInspection
        {
            get { return this.selectedInspection; }
            set
            {
                // The field must be assigned before the Curr* and image setters below run, because
                // each of them writes into SelectedInspection.
                this.selectedInspection = value;
                RaisePropertyChanged(() => SelectedInspection);

                // Single throws InvalidOperationException unless exactly one entry matches, so
                // every id on an inspection must appear once in the lookup lists Setup loaded
                // before any selection.
                CurrDamageArea = DamageArea.Where(x => x.DamageAreaId == value.DamageAreaId).Single();
                CurrDamageSeverity = DamageSeverity.Where(x => x.DamageCodeId == value.DamageCodeId).Single();
                // Damage types are matched against the Test list, which is the list Setup fills
                // from the service's damage types.
                CurrDamageType = Test.Where(x => x.DamageTypeId == value.DamageTypeId).Single();
                CurrInspectionType = InspectionTypes.Where(x => x.InspectionTypeId == value.InspectionTypeId).Single();
                Description = value.InspectionDesc;
                // Each inspection carries its own size limits, so these follow the selection.
                this.MaxTNInspectionImageSize = value.MaxTNInspectionImageSize;
                this.MaxFullSizeInspectionImageSize = value.MaxFullSizeInspectionImageSize;
                // The blank inspection appended by Setup has one placeholder image, so it takes
                // this branch and shows the noImage data stored on it. Loaded inspections without
                // images take the else branch.
                if (value.InspectionImages.Count > 0)
                {
                    Base64 = value.PrimaryTNImageBase64Data;
                    FullSizeBase64 = value.PrimaryImageBase64Data;
                    InspectionImageURL = value.PrimaryImageURL;
                }
                else
                {
                    // The else branch leaves InspectionImageURL as it was.
                    Base64 = noImage;
                    FullSizeBase64 = noImage;
                }
            }
        }

        public int InspectionCount
        {
            get { return this.inspectionCount; }
            set
            {
                this.inspectionCount = value;
                RaisePropertyChanged(() => this.InspectionCount);
            }
        }

        public string VIN
        {
            get { return this.vin; }
            set
            {
                this.vin = value;
                RaisePropertyChanged(() => this.VIN);
            }
        }

        public string Model
        {
            get { return this.model; }
            set
            {
                this.model = value;
                RaisePropertyChanged(() => this.Model);
            }
        }

        public bool CanBeRemovedFromLoad
        {
            get { return this.canBeRemovedFromLoad; }
            set
            {
                this.canBeRemovedFromLoad = value;
                RaisePropertyChanged(() => CanBeRemovedFromLoad);
            }
        }

        public InspectionViewModel(
             ILoadService loadService
        )
        {
            // The load service supplies lookups and inspections in Setup and receives submissions
            // in OnSubmit_Clicked.
            this.loadService = loadService;
        }
        
        /// <summary>
        /// Stores the vehicle details and then calls Setup, which reads vehicleId. Setup is async
        /// void, so Init returns before the lookups and inspections arrive.
        /// </summary>
        public void Init(int vehicleId, string vin, string model, bool canBeRemovedFromLoad, LoadDetailsViewModel parent)
        {
            this.VehicleId = vehicleId;
            this.VIN = vin;
            this.Model = model;
            this.CanBeRemovedFromLoad = canBeRemovedFromLoad;
            this.Parent = parent;
            Setup();
        }

        private ObservableCollection<DamageTypeModel> test;

        /// <summary>
        /// Damage-type lookup list, used both for matching on selection and for the default of the
        /// new inspection.
        /// </summary>
        public ObservableCollection<DamageTypeModel> Test
        {
            get { return this.test; }
            set
            {
                this.test = value;
                RaisePropertyChanged(() => Test);
            }
        }

        /// <summary>
        /// Runs once from Init. The lookup lists are assigned before Inspections and SelectedIndex,
        /// because selecting an inspection resolves its ids against them. Any failure, including a
        /// service error or an empty lookup list, hides the spinner and shows the exception
        /// message.
        /// </summary>
        public async void Setup()
        {
            try
            {
                DialogService.ShowLoading("Loading...");
                InspectionPageLookupResponse res =
                    await loadService.GetInspectionOptions(vehicleId);
                InspectionTypes = new ObservableCollection<InspectionTypeModel>(res.LookupLists.InspectionInspectionTypes);
                DamageArea = new ObservableCollection<DamageAreaModel>(res.LookupLists.InspectionDamageAreas);
                DamageSeverity = new ObservableCollection<DamageCodeModel>(res.LookupLists.InspectionDamageCodes);
                Test = new ObservableCollection<DamageTypeModel>(res.LookupLists.InspectionDamageTypes);
                Inspections = new ObservableCollection<InspectionModel>(res.Inspections);
                // A single empty placeholder image gives the new inspection an InspectionImages
                // count of 1, so the SelectedInspection setter uses its stored noImage data.
                List<Image64> images = new List<Image64>();
                Image64 image = new Image64();
                image.base64 = "";
                image.id = 0;
                images.Add(image);

                // The new inspection starts unsaved, with InspectionId left at its default, and
                // defaults to the first entry of each lookup list. First throws on an empty list,
                // which the catch below reports.
                Inspections.Add(new InspectionModel
                {
                    DamageAreaId = DamageArea.First().DamageAreaId,
                    DamageCodeId = DamageSeverity.First().DamageCodeId,
                    DamageTypeId = Test.First().DamageTypeId,
                    InspectionTypeId = InspectionTypes.First().InspectionTypeId,
                    InspectionDesc = "",
                    InspectionDate = DateTime.UtcNow,
                    VehicleId = VehicleId,
                    InspectionImages = images,
                    PrimaryTNImageBase64Data = noImage,
                    PrimaryImageBase64Data = noImage,
                    PrimaryImageId = 0,
                    MaxTNInspectionImageSize = res.MaxTNInspectionImageSize,
                    MaxFullSizeInspectionImageSize = res.MaxFullSizeInspectionImageSize

                });
                // Example: five inspections from the service plus the blank one give a count of 6,
                // and index 5, the blank one, is selected for editing.
                InspectionCount = Inspections.Count;
                SelectedIndex = Inspections.Count - 1;
                // Must follow the selection so the flags reflect the final index.
                CheckButtonEnabled();
                DialogService.HideLoading();
            }
            catch (Exception e)
            {
                DialogService.HideLoading();
                DialogService.Alert(e.Message);
            }
        }

        /// <summary>
        /// Shows a fixed alert telling the user the image has not been saved yet.
        /// </summary>
        public async void ShowNoInspectionURLMessage()
        {
            DialogService.Alert("The image is not saved yet. You can take a new picture by clicking on the camera button", "Image not saved yet", "OK");
        }

        private void CheckButtonEnabled(){
            // Example: with 4 inspections and selectedIndex 3, Next is disabled and Prev enabled;
            // with selectedIndex 0, only Next is enabled.
            OnNextEnabled = selectedIndex < Inspections.Count()-1;
            OnPrevEnabled = selectedIndex > 0;
        }

        /// <summary>
        /// Submits every inspection in the list, not only the selected one. The steps run in order:
        /// picture check, damage confirmation, remove-from-load question, then the service call.
        /// Declining a confirm returns before anything is sent, and any exception hides the spinner
        /// and shows its message.
        /// </summary>
        public async void OnSubmit_Clicked()
        {
            bool removeVIN = false;
            try
            {
                // Only the last inspection is checked, which is normally the blank one Setup
                // appended. A damage area id of 1 or a delete flag exempts it from needing a
                // picture.
                if (Inspections.Count > 0)
                    if (Inspections[Inspections.Count - 1].DamageAreaId != 1 && !Inspections[Inspections.Count - 1].IsDelete)
                    {
                        // The thumbnail counts as missing when it still equals the noImage
                        // placeholder or is empty.
                        if ((Inspections[Inspections.Count - 1].PrimaryTNImageBase64Data == noImage || Inspections[Inspections.Count - 1].PrimaryTNImageBase64Data.Length == 0) )
                        {
                            DialogService.Alert("New Inspections with Damage indicated must have 1 picture.", "Missing Picture Error", "Ok");
                            return;
                        }
                        
                        
                    }

                // The extra confirmation applies only to an unsaved inspection (InspectionId 0)
                // whose area, code and type ids are all 2.
                if (Inspections.Any(x => x.DamageAreaId == 2 && x.DamageCodeId == 2 && x.DamageTypeId == 2 && x.InspectionId == 0))
                {
                    var add = Inspections.FirstOrDefault(x => x.InspectionId == 0);
                    if (add != null)
                    {
                        // The dialog is shown when this is the only inspection, or when the first
                        // unsaved inspection is not deleted and has a full-size image or a
                        // non-blank description. Otherwise the step is passed silently.
                        if (Inspections.Count == 1 || (!add.IsDelete && ((add.PrimaryImageBase64Data != noImage && add.PrimaryImageBase64Data.Length > 0) || add.InspectionDesc.Trim().Length > 0)))
                        {
                            var config = new ConfirmConfig();
                            config.OkText = "Yes";
                            config.CancelText = "Cancel";
                            config.Message = "The Damage entered is 01-1-1. Is this correct?";
                            config.Title = "Confirm Damage";

                            var result = await DialogService.ConfirmAsync(config);
                            if (!result)
                            {
                                return;
                            }
                        }
                    }
                }
                
                // When removal is allowed, the answer is stamped on every inspection. When it is
                // not allowed, the IsRemoveFromLoad flags are left as they came.
                if (this.canBeRemovedFromLoad)
                {
                    var config = new ConfirmConfig();
                    config.OkText = "Yes";
                    config.CancelText = "No";
                    config.Message = "Is this vin to be removed from the load and left at the yard?";
                    config.Title = "VIN Removed from load?";

                    var result = await DialogService.ConfirmAsync(config);
                    if (result)
                    {
                        removeVIN = true;
                        foreach (InspectionModel inspection in Inspections)
                        {    
                            inspection.IsRemoveFromLoad = true;
                        }
                    }
                    else
                    {
                        foreach(InspectionModel inspection in Inspections)
                        {
                            inspection.IsRemoveFromLoad = false;
                        }
                    }
                }

                DialogService.ShowLoading("Loading...");
                // The full list is sent, including inspections flagged IsDelete and the appended
                // blank one.
                await loadService.SubmitInspections(this.vehicleId, Inspections.ToList());

                // Tools.VINToRemoveVehicleId ends up holding this vehicle's id only when removal
                // was confirmed, and 0 otherwise.
                if (removeVIN)
                {
                    Tools.VINToRemoveVehicleId = this.vehicleId;
                }
                else
                {
                    Tools.VINToRemoveVehicleId = 0;
                }

                DialogService.HideLoading();
                // The view closes only after a successful submit. A failure leaves it open with an
                // alert.
                Close(this);
            }
            catch (Exception e)
            {
                DialogService.HideLoading();
                DialogService.Alert(e.Message);
            }
            
        }

        public void OnNext_Click()
        {
            // Uses the zero-based field, because the property getter adds one; reading
            // SelectedIndex here would skip an entry.
            SelectedIndex = selectedIndex + 1;
            CheckButtonEnabled();
        }

        public void OnPrev_Click()
        {
            SelectedIndex = selectedIndex - 1;
            CheckButtonEnabled();
        }

        /// <summary>
        /// Asks for confirmation, marks the selected inspection deleted, and then runs the full
        /// submit flow.
        /// </summary>
        public async void OnDelete_Click()
        {
            var config = new ConfirmConfig();
            config.OkText = "Yes";
            config.CancelText = "No";
            config.Message = "Are you sure you want to delete this inspection?";
            config.Title = "Delete Inspection";
            var result = await DialogService.ConfirmAsync(config);
            if (!result)
            {
                return;
            }

            // The flag is set directly on the model, so the deletion is carried in the list that
            // OnSubmit_Clicked sends.
            this.selectedInspection.IsDelete = true;
            // Not awaited, so this method returns while the submit dialogs and the service call
            // are still running. Because IsDelete is now set, deleting the last inspection also
            // skips the missing-picture check.
            OnSubmit_Clicked();
        }

        public void OnTakePicture_Click()
        {

        }

        /// <summary>
        /// Placeholder image data that stands in wherever an inspection has no picture.
        /// OnSubmit_Clicked compares against it by string value to detect a missing picture.
        /// </summary>
        private static string noImage = "iVBORw0KGgoAAAANSUhEUgAAAHoAAAB6CAYAAABwWUfkAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAA5ZSURBVHhe7Z1nqFRHG8fPa4mKLTawYI+9CyZRsQu2gB/EAqKgfhAVBbF9UPENBE1CREQURFEQBEWUBDSKKDZUVOwNG/YC9oaaRN43v7nnWeeOZ/fuvXfPOrszPzjs2dN3/s8888xz5pz9z//+JfDkPWXCT0+e44V2BC+0I3ihHcEL7QheaEfwQjuCF9oRvNCO4IV2BC+0I3ihHcEL7QheaEfwQjuCF9oRvNCO4IV2BC+0I+TdmLGXL18G7969U/OVKlUKvvrqq6B8+fJBuXLl1DJXySuh//nnn+Dq1avB33//HS75BGIjPPDpmhHkldDU5Js3b4bfChMlPiC0gPhVqlRRBgCVK1dWn/lgCHklNG771q1b4bfSI0YgHkDmc9ET5JXQjx8/Dh48eBB+ix+9Oahbt25i3kbyKur++PFjOPeJatWqqQlRdDedCWgOXr16paZkTYYt5FWNvnTp0mdtcbt27RIulmCN9X/99Zea3rx5o5ZLlJ6sHU8HjKlp06bhN/vIK6HPnj0bzhXw4cOH4Ntvvw2/pcY0AsAQTCPgmBUqVFDzAssaNWqk3Let5JXQx48fV58IIYJ06tRJLSsNGAEgNuITC4g3EKjNderUCb/ZR1610Xqtg0y1ybh+JoItxKxZs2a4pgDOK10yW8kboelamcQVBYs715E+t63kjdC0q2YNJvkRB0TZOpzX9j513ghN10pctxCHO6W9lqZBMIMzG8kbofXoWASPQ2g5vj5lun8eB3kjtOlOIQ4BpOulY3NGTMgLoaPcKe1zptpNAj2SMRAViMUVC2SSnBMaUSl4+rJMgPvUBWCbVLUs3XQl5yEJc+bMmUJZNOlXA/Ne6AxAQVK4FPqjR4+Cu3fvBs+ePVMFL7ltcadsq4tgwnEQ7saNGynFZjvWI/CLFy/CpQWIQRV1LtuwUmgKUBeWT8SVQhbKli2rPllOrdbRazTHQ7hTp04p4Wi779y5o46rIwKzHcagI7XWzIjRPPhgrIQ8efIkUlgTiarZ1izs6tWrq0+OIcKZNfDKlSuJc9AMsB0GwHb68TAiyYaZ18R2tvehIaeDMRFaujkyCdTYAwcOJCJycxs+Effw4cPByZMnlYhR24DpPWTKhT40WCm0FGpRSK0zI25xp9TOZLVNBEQ4pqjtZBvAqKLaZNOT2IqVQqcbxSIOhR/lTkEXqjTQ3pPLpkkxMW9w2IqVQqdTSyTYQkxdaISXPrRpACVBPx6xgA7rciFZAlYKTaEWVYC6e8d1U+hMzLOvfC/tBGJ4EnHr62y/ayVYG4ylW1PM7o4ERxhLq1atlGvlWHwvLWZTwDEzcdxsYO0IE2oMfehkICBdKFKT165dKxT9du7cOahdu/ZnInDMt2/fFuq6PX/+XM1LDTUDO/juu+/U8fbv36/251xs9/XXXwd9+vQJt7Ibq4cS0T1K1s7K8FqGDz18+PCzbg4i43IRg4F7wPZMyQbmcy4SNRgCtRcxWca4M7JvCC3nYV2TJk0yMlQpG1gttBR6FA0bNlRC0QeOioaTgVBiBHwSaGEIGADtPt+ZF6jpbEdC5ciRI+HSAjp27Gj1yE8dq4WmNplpSoECRgRxp6VB3DaCYghS85nHIGgmuJZz586p7YB9evbsafXITx2rhYZkNx8QmsIn8xXVrmYCMQABQ9Dp0aOH1SM/dayNugXdjQqyDNcel8iAsPqkQ21PN7FjAzkptJ53NmtdtkD4dBI7tmC90FEJCbmZgdDpgDFk0iA4FgZo1nKbsV5oCtOs1SI0QRLrRchkkxC1riQT5JLbBuuDMTAfgZGuFVDwRN3UbrpiegKE9pvP9+/fBxUrVlTbZ4quXbvmTNcKckJohNO7WdSmGjVqFOk62Y9EBxOGwn1pPlmOcYgRQHENIZe6VpATQiNIVDpUd+kEaLh0JgmSUhmCGAGfkgnDCF6/fp3wBKkYOHBgYhRLLpATQkOqdGgyMATdGDACs703QWC5eSHnlHQoHgFPQN6bGp1L5IzQZjtdXHD3ZnqzuIgRSPo0l8gZoZO572QgqLjW0oibL+SM0JBqLDbQ3ZI2OtdqXNzklNDm3SxcMcKSVPHCpianhAbE9rW2+OSc0J6SYX0K1JMZvNCO4IV2BC+0I3ihHcEL7QheaEfwQjuCF9oRvNCO4IV2BC+0I8R6U4PBAvI/VC1btiw0AIC7UPyjDU8kRo29YhgPtyTZRx6RLQruVzPcRz+XXAOwzBy5KdfB3TDWmYMU9P25jqIGBMpIGBn2xCM7+mM7rGcyibq2TBKr0PzYhQsXqpGW/fr1C0aMGBGuKfhbhGXLlgVz584N2rZtGy4tEHjnzp3qmWd5URy3Jfv37x/07ds35a3JFStWqLcL/fzzzwlBuIZff/1VFS5PTS5evFgtF7Zu3Rrs27dPzU+dOrXQtQDPX69bt079hg4dOgSTJ08O1xSG6967d29w8eJFdd0yupRzzpw5MyH2nj17gt9//12NOpVtgGNPmjQptluvsbvuqlWrqh+LABSGjjkIHlHWr1+vREbY2bNnB9OmTQvq1asX7Nq1K9ixY0e4ZTQYhHlMYLkUtD5KhfNRm1knz1CbcC38Bt6ecPv27URN1cGIVq9eHZw+fVr9WcvEiRODWbNmKcPp3bt3oWvCcyByr1691DYyDR8+PNb767ELzehJfjwPpVFTU7Ft27bg/v37waBBg9RwWmol7mzKlClBrVq1gkOHDhU5nMhExnV/8803SjBeIidgeE+fPlVvNMDly+hPnevXr6s/RuFZaLaJOv+GDRvUMOFRo0YFY8eOVV6B6+Zz8ODBnzUHgPGyjUxxjxHPSjCGRVOY1Grzn2wE2kLcHrXL/GcbLL1bt25qXn9GOR2ogYiAoVCY1DqBYyE+QkaBIfA2BUShRlMTL1++HK4tAOHZBmNO9x95vgRZEZrgpHv37krEP//8M1xaGN5aQM1DjKga0Lx5c/Vpuv904Zg8yoPHwNViWLS/euBmvuD1woULqh1FZK4LwVnGvoL8cx7HFliPAchkBl80JceOHVPNlEzymui4yFr3iqiZWo2r5HUUtFU6UW2fCQUkAVq6yGBCxMRYcM+Ig2FxLW3atFHro8D7YJziVnH/iKYPO8ZbgP57eP5r6dKlwcqVK9VkvhIDMH6ZuEY+4yRrQgO1mlpx8ODBcMknZEQnPzhZwIPI9evXD5cUH9pCXDXtLm018yzDCHDLeo3mGqQ9Xrt2rQq2qHUEbXrzQZcL9H15LowAizab32TC7yBImz59uprYNm63n1WhqdVEm7hP2kr9wTZqDgVPexflnqVtpVYVB6kpEvnSlhJpIxbHimomgL4z10f7Lf9SJ10vDEXcN4YCGAF9ciCmYDm/yRayKjRgubR5BF4mQ4cOVZ+bNm0qJDZ9T7o5jRs3VkIVBzOSZn+Mia5S+/bt1TLEFm8i8NZf+OGHH1TXRyY8EvuL+0bMLl26qGaA6LukMUTcZF1ooPBwX3rCAHhnF90RCu23335TCZAlS5aoBEOLFi2CMWPGFNnXNIWVZkBqLkYGeA+ycgLXI+0/NRPDQlTcsA7dLNC7aaNHj1ZiYzw//fSTumaufc2aNapLFgXGy3ZMP/74o2rT04lTSkrZ//5LOJ9xcG/8eApMd7kUHj+KAIYaphdms2bNVGHyGCzbUGOGDBmi+taIkwqaBPrr7C+vxKDmkfyj9uK+ccccl+8YD7D+3r176lytW7dWNZYJ8bgeHfYnXsBw+E1lypRRE+dkkrcwcP0cf8CAAepNhtJMYUScn2vhGEzMsx+BoRmkZopYU6Aee/girtuTfbzQjuCFdgQvtCNYE4wRifJK5qjuE6lTczmRL5krulNE7ZLh0iHCPXHihMqmmfeZScMCr5GS/Tgef7jCq5/11zPTe6Bfzbnk3SVcL0kV7s4xz/URPXMumxIlgjVCI9wvv/yi5vWcNvMMXhAxKPQ//vgjOHr0aCK9yLZ0vcaPH5/IVAHZquXLlwfff/99MGHChHBpAdzrZn99UAD3vLdv367SnDNmzEjkuDknxyGhsmjRIrUMo6CfDHTpANFB+vym4X1JrHLdFDyFROHPmzdPTczrBbZ582Y1IoS8OesxgnHjxqlCpuD1zBT70S8Vg9DBMBBIX0etlAEIW7ZsUZ8C20Udh2wd4s+fP18ZB3kBsn6rVq0Kt7ADK9toapg+CdRQct5ktxiWRO4cMXGzw4YNUzW7qMENRYH4NBVkvtK5dSjiYyR4ALJkkmalKbIF64SOqjUCaUlACBNpO2lj5eZCScAzkOFq0KCBMhq5eZEuCC7XV5y3KMWNdULjehmwJxM5YaDA5d6yXst1cMfcHyY4Kil4BbwEL12nHZabG8VBmpri/AVE3FgnNAVNNCtT3LVCgj4T/v2G9ppaXdK/ckjlnbKNdULTzs2ZMycxEWiBHigluyNE5E6t1oO3okglBu0+x+R/pLnpkMwoTNiHO3MyKMEGrAzGEFWfBLkDFjVChcCHO0RsI4P9pXuEy9fbWtpw2mKESPVPdLT7BH4MBaJJSaeG0mwwWpVriYolvhRWCp0Molm6M9z6pC8tt/yIjnGxCMFtQYGazcB4tidBwrZM9JWpnQRduiFFwb1z2v2ixnRxXNp0Bh/wSfdPDM0GrEuY0I9O9jQEUKAUJuLpiQrmR44c+VkGjJq4ceNG1d2R+9kIhxCMaNHdvCRMFixYUEgkRmnSN2b/qIQJyzEcuQ5qMgMobMKqFOju3bvTekUybphAjdGczDOwIdkzXMCxz58/r1w4NZjRoHoGTcAz0IXj0R/9WHgOMnHsy4MFsoyhvzIKFIMhdZrqOr4kfuCBI+RUG+0pOV5oR/BCO4IX2hG80I7ghXYEL7QjeKEdwQvtCF5oR/BCO4IX2hG80I7ghXYEL7QTBMH/AY2KAk/RQQhyAAAAAElFTkSuQmCC";
    }
}
