namespace CYVOVAN.Mobile.Models
{    
    //this is used by both Vehicle and TruckDispatch levels, it was moved here for parity
    //reasons to keep both Models and BaseViewModel inline with each other so our 
    //BL project could work in Silverlight (there was only ever on MVC Model solution so we had
    //to make it a portable library)
    public enum TruckDispatchStatusType
    {
        /// <summary>
        /// NEED_GATE_SIGNOR sits at 99, apart from the 0 to 9 range, so range checks must allow for
        /// it.
        /// </summary>
        UNKNOWN = 0,
        WAITING_DISPATCH = 1, //available for load to be created
        LOAD_DISPATCHED = 2, //loaded, not yet delivered
        COMPLETED = 3, //Load completed
        DELETED = 4,
        DELIVERED = 5,
        PARTIAL_DELIVERED = 6,
        INVOICE = 7,
        READY_FOR_DISPATCH = 8, //ready for use, but not loaded
        DEVIATION = 9,

        NEED_GATE_SIGNOR = 99
    }
}
