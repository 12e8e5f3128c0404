/*
 * Flat record for one log merged into a Guard trip, listed under merged_logs in GuardTrip.
 * GuardTrip nests start and end in GuardLocation objects and uses bools for tools, trailer,
 * offroad and closed. This shape instead carries start and end times, locations, coordinates and
 * mileage as separate top-level members, and it holds those flags as ints. Times arrive as strings
 * and are not parsed here.
 */
using System;
using System.Runtime.Serialization;

namespace NorbeVio.Dal.Models.TravelLog.Guard
{
    [DataContract]
    public class GuardMergedTrip
    {
        [DataMember(Name = "id" )]
        public long id { get; set; }
        [DataMember(Name = "user_id" )]
        public long UserId { get; set; }
        [DataMember(Name = "report_id" )]
        public long ReportId { get; set; }
        [DataMember(Name = "type" )]
        public string Type { get; set; }
        [DataMember(Name = "start_time" )]
        public string StartTime { get; set; }                   // string ($date-time),
        [DataMember(Name = "end_time" )]
        public string EndTime { get; set; }                     // string ($date-time),
        [DataMember(Name = "start_location" )]
        public string StartLocation { get; set; }
        [DataMember(Name = "end_location" )]
        public string EndLocation { get; set; }
        /// <summary>
        /// Mileage values here are whole-number longs, while GuardTrip's distance is a double, so
        /// values moved between the two shapes need conversion.
        /// </summary>
        [DataMember(Name = "acc_mileage" )]
        public long AccMileage { get; set; }
        [DataMember(Name = "comment" )]
        public string Comment { get; set; }
        [DataMember(Name = "changed" )]
        public string Changed { get; set; }                     //string($date - time),
        [DataMember(Name = "object_id" )]
        public long ObjectId { get; set; }
        [DataMember(Name = "toll" )]
        public double Toll { get; set; }
        [DataMember(Name = "diet" )]
        public double Diet { get; set; }
        /// <summary>
        /// The key private maps to PrivateTrip, and GuardTrip and GuardUpdateTrip use the same int
        /// mapping.
        /// </summary>
        [DataMember(Name = "private" )]
        public int PrivateTrip { get; set; }                    // int32
        [DataMember(Name = "trailer" )]
        public int  Trailer { get; set; }                       // int32
        [DataMember(Name = "offroad" )]
        public int Offroad { get; set; }                        // int32
        [DataMember(Name = "passengers" )]
        public int Passengers { get; set; }                     // int32
        /// <summary>
        /// Start and end coordinates sit here as four separate doubles rather than in a
        /// GuardPosition or GuardCoordinates object.
        /// </summary>
        [DataMember(Name = "start_longitude" )]
        public double StartLongitude { get; set; }
        [DataMember(Name = "end_longitude" )]
        public double EndLongitude { get; set; }
        [DataMember(Name = "start_latitude" )]
        public double StartLatitude { get; set; }
        [DataMember(Name = "end_latitude" )]
        public double EndLatitude { get; set; }
        [DataMember(Name = "pass_comment" )]
        public string PassengersComment { get; set; }
        [DataMember(Name = "toll_comment" )]
        public string TollComment { get; set; }
        /// <summary>
        /// Heavy and Wagon are text, while trailer, offroad and the other flags are ints.
        /// </summary>
        [DataMember(Name = "heavy" )]
        public string Heavy { get; set; }
        [DataMember(Name = "wagon" )]
        public string Wagon { get; set; }
        [DataMember(Name = "field_change" )]
        public int FieldChange { get; set; }
        /// <summary>
        /// workplace_id is held as a string, although the other ids in this record are longs.
        /// </summary>
        [DataMember(Name = "workplace_id" )]
        public string WorkplaceId { get; set; }
        [DataMember(Name = "tax_type" )]
        public int TaxType { get; set; }
        [DataMember(Name = "tools" )]
        public int Tools { get; set; }
        [DataMember(Name = "closed" )]
        public int Closed { get; set; }
        [DataMember(Name = "start_mileage" )]
        public long StartMileage { get; set; }
        [DataMember(Name = "end_mileage" )]
        public long EndMileage { get; set; }
        [DataMember(Name = "used" )]
        public int Used { get; set; }
        [DataMember(Name = "source" )]
        public string Source { get; set; }
        [DataMember(Name = "distance_private" )]
        public long DistancePrivate { get; set; }
        /// <summary>
        /// new_log_id is a long like the other id keys; a missing key leaves it at 0.
        /// </summary>
        [DataMember(Name = "new_log_id" )]
        public long NewLogId { get; set; }
    }
}
