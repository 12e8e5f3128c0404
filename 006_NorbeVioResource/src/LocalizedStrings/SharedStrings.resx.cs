/*
 * Exposes localized text as static read-only properties. Each getter calls
 * ResourceManager.GetString with a literal key and resourceCulture and returns whatever that call
 * gives back. Every key equals its property name character for character, including underscores
 * and casing, but the only link is the literal, so renaming a property leaves its key unchanged.
 * Nothing is cached in these getters: each read repeats the lookup, so a change to resourceCulture
 * shows on the next read. ResourceManager and resourceCulture are the only state the getters
 * share.
 */
namespace NorbeVio.Resource.LocalizedStrings {
    public partial class SharedStrings {
        

        /// <summary>
        /// This getter shows the pattern all of them follow. The key literal matches the property
        /// name, and the culture argument is always resourceCulture, never a per-call value, so a
        /// caller cannot ask for another language through the property.
        /// </summary>
        public static string TravelLog_CredentialsUserId {
            get {
                return ResourceManager.GetString("TravelLog_CredentialsUserId", resourceCulture);
            }
        }
        

        public static string TravelLog_EnterCredentials {
            get {
                return ResourceManager.GetString("TravelLog_EnterCredentials", resourceCulture);
            }
        }
        

        /// <summary>
        /// The getter returns only the stored message; it performs no distance work and has no
        /// failure path of its own beyond the lookup.
        /// </summary>
        public static string TravelLog_FailedToCalculateDistance {
            get {
                return ResourceManager.GetString("TravelLog_FailedToCalculateDistance", resourceCulture);
            }
        }
        

        /// <summary>
        /// The seven weekday keys, Monday through Sunday, are separate properties spread through
        /// the class; no indexed access is offered, so a caller mapping a day to text must name the
        /// property itself.
        /// </summary>
        public static string TravelLog_Friday {
            get {
                return ResourceManager.GetString("TravelLog_Friday", resourceCulture);
            }
        }
        

        public static string TravelLog_GPSTravelLog {
            get {
                return ResourceManager.GetString("TravelLog_GPSTravelLog", resourceCulture);
            }
        }
        

        /// <summary>
        /// The _Pl and _Si variants are two independent keys; this class never chooses between
        /// them, so any choice happens in the caller.
        /// </summary>
        public static string TravelLog_ListItemName_Pl {
            get {
                return ResourceManager.GetString("TravelLog_ListItemName_Pl", resourceCulture);
            }
        }
        

        public static string TravelLog_ListItemName_Si {
            get {
                return ResourceManager.GetString("TravelLog_ListItemName_Si", resourceCulture);
            }
        }
        

        public static string TravelLog_ListOptionsTitle {
            get {
                return ResourceManager.GetString("TravelLog_ListOptionsTitle", resourceCulture);
            }
        }
        

        public static string TravelLog_Monday {
            get {
                return ResourceManager.GetString("TravelLog_Monday", resourceCulture);
            }
        }
        

        public static string TravelLog_MyTrips {
            get {
                return ResourceManager.GetString("TravelLog_MyTrips", resourceCulture);
            }
        }
        

        public static string TravelLog_NoTripsMessage {
            get {
                return ResourceManager.GetString("TravelLog_NoTripsMessage", resourceCulture);
            }
        }
        

        public static string TravelLog_Saturday {
            get {
                return ResourceManager.GetString("TravelLog_Saturday", resourceCulture);
            }
        }
        

        public static string TravelLog_ShowOnlyTripsWithoutPurpose {
            get {
                return ResourceManager.GetString("TravelLog_ShowOnlyTripsWithoutPurpose", resourceCulture);
            }
        }
        

        public static string TravelLog_ShowUsedTrips {
            get {
                return ResourceManager.GetString("TravelLog_ShowUsedTrips", resourceCulture);
            }
        }
        

        public static string TravelLog_Sunday {
            get {
                return ResourceManager.GetString("TravelLog_Sunday", resourceCulture);
            }
        }
        

        public static string TravelLog_Thursday {
            get {
                return ResourceManager.GetString("TravelLog_Thursday", resourceCulture);
            }
        }
        

        /// <summary>
        /// Four time-frame keys appear together here: TimeFramesToday, TimeFramesThisWeek,
        /// TimeFramesLastMonth and TimeFramesThreeMonth. They return text only and carry no range
        /// values.
        /// </summary>
        public static string TravelLog_TimeFramesLastMonth {
            get {
                return ResourceManager.GetString("TravelLog_TimeFramesLastMonth", resourceCulture);
            }
        }
        

        public static string TravelLog_TimeFramesThisWeek {
            get {
                return ResourceManager.GetString("TravelLog_TimeFramesThisWeek", resourceCulture);
            }
        }
        

        public static string TravelLog_TimeFramesThreeMonth {
            get {
                return ResourceManager.GetString("TravelLog_TimeFramesThreeMonth", resourceCulture);
            }
        }
        

        public static string TravelLog_TimeFramesToday {
            get {
                return ResourceManager.GetString("TravelLog_TimeFramesToday", resourceCulture);
            }
        }
        

        /// <summary>
        /// TravelLog_Today is a separate key from TravelLog_TimeFramesToday, so the two may hold
        /// different text and must be edited separately.
        /// </summary>
        public static string TravelLog_Today {
            get {
                return ResourceManager.GetString("TravelLog_Today", resourceCulture);
            }
        }
        

        public static string TravelLog_TripsWithoutDriver {
            get {
                return ResourceManager.GetString("TravelLog_TripsWithoutDriver", resourceCulture);
            }
        }
        

        /// <summary>
        /// Another independent _Pl/_Si pair; each member is looked up on its own like every other
        /// key.
        /// </summary>
        public static string TravelLog_TripsWithoutPurpose_Pl {
            get {
                return ResourceManager.GetString("TravelLog_TripsWithoutPurpose_Pl", resourceCulture);
            }
        }
        

        public static string TravelLog_TripsWithoutPurpose_Si {
            get {
                return ResourceManager.GetString("TravelLog_TripsWithoutPurpose_Si", resourceCulture);
            }
        }
        

        public static string TravelLog_Tuesday {
            get {
                return ResourceManager.GetString("TravelLog_Tuesday", resourceCulture);
            }
        }
        

        public static string TravelLog_Wednesday {
            get {
                return ResourceManager.GetString("TravelLog_Wednesday", resourceCulture);
            }
        }
        

        public static string TravelLog_Yesterday {
            get {
                return ResourceManager.GetString("TravelLog_Yesterday", resourceCulture);
            }
        }
        

        /// <summary>
        /// TravelLogList_Title has no underscore directly after TravelLog, unlike the TravelLog_
        /// keys above, so its literal must be typed with that exact separator.
        /// </summary>
        public static string TravelLogList_Title {
            get {
                return ResourceManager.GetString("TravelLogList_Title", resourceCulture);
            }
        }
        

        public static string TripDetails_AssignQuestion {
            get {
                return ResourceManager.GetString("TripDetails_AssignQuestion", resourceCulture);
            }
        }
        

        public static string TripDetails_CommuteTrip {
            get {
                return ResourceManager.GetString("TripDetails_CommuteTrip", resourceCulture);
            }
        }
        

        public static string TripDetails_CostsTitle {
            get {
                return ResourceManager.GetString("TripDetails_CostsTitle", resourceCulture);
            }
        }
        

        /// <summary>
        /// This pair mirrors the TravelLog_ListItemName pair in naming but uses separate keys, so
        /// the two pairs can hold different text.
        /// </summary>
        public static string TripDetails_ListItemName_Pl {
            get {
                return ResourceManager.GetString("TripDetails_ListItemName_Pl", resourceCulture);
            }
        }
        

        public static string TripDetails_ListItemName_Si {
            get {
                return ResourceManager.GetString("TripDetails_ListItemName_Si", resourceCulture);
            }
        }
        

        public static string TripDetails_MakeTripMine {
            get {
                return ResourceManager.GetString("TripDetails_MakeTripMine", resourceCulture);
            }
        }
        

        public static string TripDetails_MarkAsUsed {
            get {
                return ResourceManager.GetString("TripDetails_MarkAsUsed", resourceCulture);
            }
        }
        

        public static string TripDetails_PrivateDistance {
            get {
                return ResourceManager.GetString("TripDetails_PrivateDistance", resourceCulture);
            }
        }
        

        public static string TripDetails_PrivateTrip {
            get {
                return ResourceManager.GetString("TripDetails_PrivateTrip", resourceCulture);
            }
        }
        

        public static string TripDetails_SplitTrip {
            get {
                return ResourceManager.GetString("TripDetails_SplitTrip", resourceCulture);
            }
        }
        

        public static string TripDetails_Title {
            get {
                return ResourceManager.GetString("TripDetails_Title", resourceCulture);
            }
        }
        

        public static string TripDetails_TripTitle {
            get {
                return ResourceManager.GetString("TripDetails_TripTitle", resourceCulture);
            }
        }
        

        public static string TripDetails_Unassign {
            get {
                return ResourceManager.GetString("TripDetails_Unassign", resourceCulture);
            }
        }
        

        public static string TripDetails_UnassignQuestion {
            get {
                return ResourceManager.GetString("TripDetails_UnassignQuestion", resourceCulture);
            }
        }
        

        public static string TripDetails_WorkTrip {
            get {
                return ResourceManager.GetString("TripDetails_WorkTrip", resourceCulture);
            }
        }
        

        /// <summary>
        /// UnableToOpenURL and URLHandlingNoOrder write URL in capitals inside the key; like every
        /// literal here, it is passed exactly as written.
        /// </summary>
        public static string UnableToOpenURL {
            get {
                return ResourceManager.GetString("UnableToOpenURL", resourceCulture);
            }
        }
        

        public static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }
        

        public static string UnknownStore {
            get {
                return ResourceManager.GetString("UnknownStore", resourceCulture);
            }
        }
        

        /// <summary>
        /// Unsigned_items is the only key here with a lowercase word after an underscore; it is
        /// passed unchanged like the rest.
        /// </summary>
        public static string Unsigned_items {
            get {
                return ResourceManager.GetString("Unsigned_items", resourceCulture);
            }
        }
        

        public static string UploadingDataToWholesalerDialogMessage {
            get {
                return ResourceManager.GetString("UploadingDataToWholesalerDialogMessage", resourceCulture);
            }
        }
        

        public static string UploadingDataToWholesalerDialogTitle {
            get {
                return ResourceManager.GetString("UploadingDataToWholesalerDialogTitle", resourceCulture);
            }
        }
        

        public static string URLHandlingNoOrder {
            get {
                return ResourceManager.GetString("URLHandlingNoOrder", resourceCulture);
            }
        }
        

        /// <summary>
        /// Week is a bare key without a group prefix, like Unknown, XMoreItems and Yes.
        /// </summary>
        public static string Week {
            get {
                return ResourceManager.GetString("Week", resourceCulture);
            }
        }
        

        /// <summary>
        /// WizardStep_Next, WizardStep_Prev and WizardStep_Save are three separate keys; nothing in
        /// this class ties them into a sequence.
        /// </summary>
        public static string WizardStep_Next {
            get {
                return ResourceManager.GetString("WizardStep_Next", resourceCulture);
            }
        }
        

        public static string WizardStep_Prev {
            get {
                return ResourceManager.GetString("WizardStep_Prev", resourceCulture);
            }
        }
        

        public static string WizardStep_Save {
            get {
                return ResourceManager.GetString("WizardStep_Save", resourceCulture);
            }
        }
        

        /// <summary>
        /// Work_Location has an underscore between Work and Location, so it is a different key from
        /// every WorkLocation_ entry that follows.
        /// </summary>
        public static string Work_Location {
            get {
                return ResourceManager.GetString("Work_Location", resourceCulture);
            }
        }
        

        public static string WorkLocation_AddressName {
            get {
                return ResourceManager.GetString("WorkLocation_AddressName", resourceCulture);
            }
        }
        

        public static string WorkLocation_GetPosition {
            get {
                return ResourceManager.GetString("WorkLocation_GetPosition", resourceCulture);
            }
        }
        

        public static string WorkLocation_Latitude {
            get {
                return ResourceManager.GetString("WorkLocation_Latitude", resourceCulture);
            }
        }
        

        public static string WorkLocation_Longitude {
            get {
                return ResourceManager.GetString("WorkLocation_Longitude", resourceCulture);
            }
        }
        

        public static string WorkLocation_ShowInMap {
            get {
                return ResourceManager.GetString("WorkLocation_ShowInMap", resourceCulture);
            }
        }
        

        /// <summary>
        /// WorkLocationInfo_Address through WorkLocationInfo_Address4 are four separate keys; the
        /// first has no numeric suffix, so the numbered ones start at 2.
        /// </summary>
        public static string WorkLocationInfo_Address {
            get {
                return ResourceManager.GetString("WorkLocationInfo_Address", resourceCulture);
            }
        }
        

        public static string WorkLocationInfo_Address2 {
            get {
                return ResourceManager.GetString("WorkLocationInfo_Address2", resourceCulture);
            }
        }
        

        public static string WorkLocationInfo_Address3 {
            get {
                return ResourceManager.GetString("WorkLocationInfo_Address3", resourceCulture);
            }
        }
        

        public static string WorkLocationInfo_Address4 {
            get {
                return ResourceManager.GetString("WorkLocationInfo_Address4", resourceCulture);
            }
        }
        

        public static string WorkLocationInfo_Country {
            get {
                return ResourceManager.GetString("WorkLocationInfo_Country", resourceCulture);
            }
        }
        

        public static string WorkLocationInfo_Name {
            get {
                return ResourceManager.GetString("WorkLocationInfo_Name", resourceCulture);
            }
        }
        

        public static string WorkLocationInfo_Postcode {
            get {
                return ResourceManager.GetString("WorkLocationInfo_Postcode", resourceCulture);
            }
        }
        

        public static string WorkLocationInfo_Street {
            get {
                return ResourceManager.GetString("WorkLocationInfo_Street", resourceCulture);
            }
        }
        

        public static string WorkLocationInfo_Town {
            get {
                return ResourceManager.GetString("WorkLocationInfo_Town", resourceCulture);
            }
        }
        

        /// <summary>
        /// The WriteNFC keys write NFC in capitals, while WriteToNfcTag and
        /// WriteToNfcTag_BackofficeID below write Nfc. Each literal is used exactly as written.
        /// </summary>
        public static string WriteNFCStringFailed {
            get {
                return ResourceManager.GetString("WriteNFCStringFailed", resourceCulture);
            }
        }
        

        public static string WriteNFCStringSuccessful {
            get {
                return ResourceManager.GetString("WriteNFCStringSuccessful", resourceCulture);
            }
        }
        

        public static string WriteNFCTagDialogMessage {
            get {
                return ResourceManager.GetString("WriteNFCTagDialogMessage", resourceCulture);
            }
        }
        

        public static string WriteNFCTagDialogTitle {
            get {
                return ResourceManager.GetString("WriteNFCTagDialogTitle", resourceCulture);
            }
        }
        

        public static string WriteToNfcTag {
            get {
                return ResourceManager.GetString("WriteToNfcTag", resourceCulture);
            }
        }
        

        public static string WriteToNfcTag_BackofficeID {
            get {
                return ResourceManager.GetString("WriteToNfcTag_BackofficeID", resourceCulture);
            }
        }
        

        /// <summary>
        /// The getter returns the stored text untouched and applies no formatting, so any
        /// substitution into it happens in the caller.
        /// </summary>
        public static string XMoreItems {
            get {
                return ResourceManager.GetString("XMoreItems", resourceCulture);
            }
        }
        

        /// <summary>
        /// Yes is the last key; like the others, reading it repeats the lookup instead of returning
        /// a stored value.
        /// </summary>
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
    }
}
