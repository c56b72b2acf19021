/*
 * Drives the vehicle inspection screen end to end. Each test logs in, opens load details for a
 * dispatch and vehicle, and reaches the inspection screen through the vehicle panel's inspection
 * command. Tests then step through the inspections with the previous and next commands, fill in a
 * damage by area, type and severity, and submit or delete. They check the stored inspections, the
 * alerts and the confirm prompts. A confirm is answered in advance with AnswerConfirm. Where no
 * answer is queued, the tests expect the command to stop at the prompt and save nothing.
 */
using System.Linq;
using CYVOVAN.Mobile.ePOD.Utility;
using CYVOVAN.Mobile.ePOD.ViewModels;
using MvvmCross.Core.ViewModels;
using Xunit;

namespace CYVOVAN.Mobile.ePOD.Tests
{
    public class InspectionTests : AppTest
    {
        /// <summary>
        /// Log-in must come first. The inspection screen is only reached through the vehicle info
        /// panel that is on top once load details opens on the given vehicleId.
        /// </summary>
        InspectionViewModel OpenInspections(int truckDispatchId, int vehicleId)
        {
            LogIn();
            Show<LoadDetailsViewModel>(new { truckDispatchId, vehicleId });
            Act(() => Top<VehicleInfoViewModel>().OnViewInspectionCommand.Execute(null));
            return Top<InspectionViewModel>();
        }

        /// <summary>
        /// Picks each damage value by id from the screen's own lists. Single throws if an id is
        /// missing or repeated, so the ids must match the seeded lookup data. Damage types come
        /// from the list named Test.
        /// </summary>
        void NewDamage(InspectionViewModel screen, int area, int type, int code)
        {
            screen.CurrDamageArea = screen.DamageArea.Single(a => a.DamageAreaId == area);
            screen.CurrDamageType = screen.Test.Single(t => t.DamageTypeId == type);
            screen.CurrDamageSeverity = screen.DamageSeverity.Single(c => c.DamageCodeId == code);
        }

        [Fact]
        public void InspectionsPageAndANewDamageIsSavedWithItsPicture()
        {
            // Dispatch 1003, vehicle 5 has one stored inspection. The count of 2 is that one plus
            // a blank new entry, and the screen opens on the new entry at index 2. Previous is
            // therefore enabled and next is not.
            var screen = OpenInspections(1003, 5);
            Assert.Equal("5YJSA1E26HF198765", screen.VIN);
            Assert.False(screen.CanBeRemovedFromLoad);
            Assert.Equal(2, screen.InspectionCount);
            Assert.Equal(2, screen.SelectedIndex);
            Assert.True(screen.OnPrevEnabled);
            Assert.False(screen.OnNextEnabled);

            // Stepping back loads the stored inspection's area, description and thumbnail into the
            // same fields that a new entry edits.
            Act(() => screen.OnPrevCommand.Execute(null));
            Assert.Equal(1, screen.SelectedIndex);
            Assert.Equal(3, screen.CurrDamageArea.DamageAreaId);
            Assert.Equal("Cracked battery cover", screen.Description);
            Assert.Equal(Data.Inspections[0].InspectionImages[0].tnBase64, screen.Base64);
            // Returning to the new entry clears the description, so the fields are reloaded for
            // each index rather than carried over.
            Act(() => screen.OnNextCommand.Execute(null));
            Assert.Equal(2, screen.SelectedIndex);
            Assert.Equal("", screen.Description);

            NewDamage(screen, 2, 3, 2);
            screen.Description = "Bent 12\" antenna";
            screen.Base64 = "dG4=";
            screen.FullSizeBase64 = "ZnVsbA==";
            // A submit with no confirm prompt saves the inspection against vehicle 5 with a
            // non-zero id. It stores the full-size image rather than the thumbnail and closes the
            // screen.
            Act(() => screen.OnSubmitCommand.Execute(null));
            var saved = Data.Inspections.Single(i => i.InspectionDesc == "Bent 12\" antenna");
            Assert.Equal(5, saved.VehicleId);
            Assert.NotEqual(0, saved.InspectionId);
            Assert.Equal("ZnVsbA==", saved.InspectionImages.Single().base64);
            Assert.Empty(Dialogs.Confirms);
            Assert.DoesNotContain(screen, MvxPresenter.Screens);
        }

        [Fact]
        public void ANewDamageNeedsAPicture()
        {
            var screen = OpenInspections(1003, 5);
            NewDamage(screen, 2, 3, 2);
            Act(() => screen.OnSubmitCommand.Execute(null));
            Act(() => screen.OnPrevCommand.Execute(null));
            Act(() => screen.OnSubmitCommand.Execute(null));
            // Submitting the new entry without a picture alerts. Submitting again after stepping
            // back to the stored inspection gives the same alert text, and nothing is saved.
            Assert.Equal(Enumerable.Repeat("New Inspections with Damage indicated must have 1 picture.", 2), Alerts);
            Assert.Single(Data.Inspections);
            Assert.Same(screen, Top<InspectionViewModel>());
        }

        [Fact]
        public void Damage01_1_1IsConfirmedFirst()
        {
            var screen = OpenInspections(1003, 5);
            // Area 2, type 2 and severity 2 show in the prompt as 01-1-1. With no answer queued,
            // the first submit saves nothing and the second, after a yes, adds the inspection.
            NewDamage(screen, 2, 2, 2);
            screen.Base64 = "dG4=";
            screen.FullSizeBase64 = "ZnVsbA==";
            Act(() => screen.OnSubmitCommand.Execute(null));
            Assert.Equal("The Damage entered is 01-1-1. Is this correct?", Dialogs.Confirms.Single().Message);
            Assert.Single(Data.Inspections);
            Dialogs.AnswerConfirm(true);
            Act(() => screen.OnSubmitCommand.Execute(null));
            Assert.Equal(2, Data.Inspections.Count);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ARemovableVinIsTakenOffTheLoadOnAYes(bool remove)
        {
            // The starting value 9 shows that the field is overwritten. After a yes it holds
            // vehicle id 1; after a no it is reset to 0.
            Tools.VINToRemoveVehicleId = 9;
            var screen = OpenInspections(1001, 1);
            Assert.True(screen.CanBeRemovedFromLoad);
            Dialogs.AnswerConfirm(remove);
            Act(() => screen.OnSubmitCommand.Execute(null));
            Assert.Equal("Is this vin to be removed from the load and left at the yard?", Dialogs.Confirms.Single().Message);
            // A yes clears the vehicle's dispatch id; a no leaves the vehicle on load 1001.
            Assert.Equal(remove ? (int?)null : 1001, Vehicle(1).TruckDispatchId);
            Assert.Equal(remove ? 1 : 0, Tools.VINToRemoveVehicleId);
        }

        [Fact]
        public void AKeptInspectionIsDeletedAfterAYes()
        {
            var screen = OpenInspections(1003, 5);
            Act(() => screen.OnPrevCommand.Execute(null));
            // The first delete only prompts, as no answer is queued. The second, after a yes,
            // removes the stored inspection.
            Act(() => screen.OnDeleteCommand.Execute(null));
            Assert.Single(Data.Inspections);
            Dialogs.AnswerConfirm(true);
            Act(() => screen.OnDeleteCommand.Execute(null));
            Assert.Empty(Data.Inspections);
        }
    }
}
