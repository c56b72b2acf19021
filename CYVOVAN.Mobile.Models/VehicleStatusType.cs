namespace CYVOVAN.Mobile.Models
{    
    //for anytime arbitrary values are needed
    //this was the vehicleStatustype enum with only the needed values
    //make sure values match with the parallel table in the databse
    public enum VehicleStatusType
    {
        /// <summary>
        /// The values must match the status table. Remove_Hold is 999, outside the run from 0 to
        /// 69, so do not treat the values as a dense range.
        /// </summary>
        Unknown = 0,
        Dispatch = 1
        ,Delivery = 2
        ,Invoice = 3
        ,DSP = 4
        ,Check_Date = 5
        ,ICLReleaseFile = 6  //used in IMPORT to create file
        ,ICLOutgateFile = 7 //used in IMPORT to create file
        ,ICLDeliveryFile = 8 //used in IMPORT to create file
        ,ASN_Received = 9
        ,Unload = 10
        ,Assigned_To_Load = 11
        ,Closed = 12
        ,Manufacturer_Hold_Status = 13
        ,CYVOVAN_Hold_Status = 14
        ,Man_Inquiry = 15
        ,Shipment_Received_File = 16
        ,Delivery_Received_File = 17
        ,Payment_Complete = 18
        ,Shipment_Authorization_Received = 19  //CRAM Status
        ,Cancel = 20
        ,Vehicle_Rejected = 21
        ,Damage_Received_File = 22
        ,Payment_Undo = 23
        ,CRCPTSent = 24
        ,TTOUTSent = 25
        ,TDELVSent = 26
        ,Special_Move_Requested = 27
        ,Prebay_Spot = 28
        ,Hold_File_Sent = 29
        ,Dealer_Pickup = 30
        ,Haulaway_Shuttle = 31 //Added to sync status table on 2014-02-05
        ,Dealer_Pickup_File_Sent = 32 //Added to sync status table on 2014-02-05
        ,Haulaway_Shuttle_File_Sent = 33 //Added to sync status table on 2014-02-05
        ,Override = 34 //Added to sync status table on 2014-02-05
        ,Deviation = 35 //Added to sync status table on 2014-02-05
        ,Unload_File_Sent = 36 //Added to sync status table on 2014-02-05
        ,Cancel_File_Sent = 37 //Added to sync status table on 2014-02-05
        ,Hold_Termination_File_Sent = 38 //Added to sync status table on 2014-02-05
        ,Pending_Dealer_Pickup = 39 //Added to sync status table on 2014-02-05
        ,CDN_Cancel_Load = 40 //Added to sync status table on 2014-02-05
        ,Dealer_Divert = 41 //Added to sync status table on 2014-02-05
        ,Delivery_Error_Resend = 42 //Added to sync status table on 2014-02-05

        // Real Time Export Statuses
        ,Unload_XML = 43 //Added to sync status table on 2015-10-21
        ,Dispatch_XML = 44 //Added to sync status table on 2015-10-21
        ,Delivery_XML = 45 //Added to sync status table on 2015-10-21
        ,Vehicle_Receipt_Acknowledgement = 46 //Added to sync status table on 2015-04
        ,Vehicle_Dispatch_Truck_Acknowledgement = 47 //Added to sync status table on 2015-04
        ,Real_Time_Unload_Export = 48 //Added to sync status table on 2015-04
        ,Real_Time_Dispatch_Export = 49 //Added to sync status table on 2015-04
        ,Real_Time_Delivery_Export = 50 //Added to sync status table on 2015-04
        ,Real_Time_Hold_Export = 51 //Added to sync status table on 2015-04
        ,Real_Time_Hold_Termination_Export = 52 //Added to sync status table on 2015-04
        ,Real_Time_Estimated_Delivery_Export = 53 //Added to sync status table on 2015-04
        ,Real_Time_Inspection_Complete_Export = 54 //Added to sync status table on 2015-04
        ,Real_Time_Damage_Export = 55 //Added to sync status table on 2015-04
        ,Delivery_Ack_File_Sent = 56 //Added to sync status table on 2015-04
        ,Vehicle_Delivery_Truck_Acknowledgement = 57
        ,Fenkell_Damage_Post = 58 //Added to sync status table on 2015-10-21
        ,Dealer_Pickup_XML = 59 //Added to sync status table 
        ,HOLDs_XML = 60 //Added to sync status table 
        ,Inspection_Damage_XML = 61 //Added to sync status table 
        ,Remove_Hold_XML = 62 //Added to sync status table
        ,UP_EGate = 63
        ,VASCOR_Load_Allocation = 64
        ,VASCOR_Trip_Start = 65
        ,VASCOR_Trip_Complete = 66
        ,VASCOR_GPS_Update = 67
        ,VASCOR_997_Release_ACk = 68
        ,VASCOR_Release_Import = 69
        ,Remove_Hold = 999
    }
}
