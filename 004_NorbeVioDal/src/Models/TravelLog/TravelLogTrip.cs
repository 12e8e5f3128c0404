using System;
using System.Collections.Generic;
using NorbeVio.Dal.Enums;

namespace NorbeVio.Dal.Models.TravelLog
{
    /// <summary>
    /// The app's own trip model, kept apart from the GuardTrip wire format; Source records where
    /// the trip came from.
    /// </summary>
    public class TravelLogTrip
    {
        public TripSource Source { get; set; }
        /// <summary>
        /// Gets or sets the id of the trip.
        /// </summary>
        /// <value>The id.</value>
        public long Id { get; set; }
        /// <summary>
        /// Gets or sets the user id.
        /// </summary>
        /// <value>The user id.</value>
        public long UserId { get; set; }
        /// <summary>
        /// Gets or sets the start time of the trip.
        /// </summary>
        /// <value>The start time.</value>
        public DateTime StartTime { get; set; }
        /// <summary>
        /// Gets or sets the start location of the trip.
        /// </summary>
        public string StartLocation { get; set; }
        /// <summary>
        /// Gets or sets the start odometer of the trip.
        /// </summary>
        public double StartOdometer { get; set; }
        /// <summary>
        /// Gets or sets the start latitude of the trip.
        /// </summary>
        public double StartLatitude { get; set; }
        /// <summary>
        /// Gets or sets the start longitude of the trip.
        /// </summary>
        public double StartLongitude { get; set; }
        /// <summary>
        /// Gets or sets the end time of the trip.
        /// </summary>
        /// <value>The end time.</value>
        public DateTime EndTime { get; set; }
        /// <summary>
        /// Gets or sets the end location of the trip.
        /// </summary>
        public string EndLocation { get; set; }
        /// <summary>
        /// Gets or sets the end odometer of the trip.
        /// </summary>
        public double EndOdometer { get; set; }
        /// <summary>
        /// Gets or sets the end latitude of the trip.
        /// </summary>
        public double EndLatitude { get; set; }
        /// <summary>
        /// Gets or sets the end longitude of the trip.
        /// </summary>
        public double EndLongitude { get; set; }
        /// <summary>
        /// Gets or sets the distance of the trip.
        /// </summary>
        public double Distance { get; set; }
        /// <summary>
        /// Gets or sets the private distance of the trip. 
        /// </summary>
        public double PrivateDistance { get; set; }
        /// <summary>
        /// Gets or sets the duration of the trip.
        /// </summary>
        /// <value>The duration.</value>
        public double Duration { get; set; }
        /// <summary>
        /// Gets or sets the comment of the trip.
        /// </summary>
        public string Comment { get; set; }
        /// <summary>
        /// Gets or sets the purpose of the trip.
        /// </summary>
        public string Purpose { get; set; }
        /// <summary>
        /// Gets or sets the tools of the trip.
        /// </summary>
        public bool Tools { get; set; }
        /// <summary>
        /// Gets or sets the trailer of the trip.
        /// </summary>
        public bool Trailer { get; set; }
        /// <summary>
        /// Gets or sets the offroad of the trip.
        /// </summary>
        public bool Offroad { get; set; }
        /// <summary>
        /// Gets or sets the passengers count of the trip.
        /// </summary>
        public int PassengersCount { get; set; }
        /// <summary>
        /// Gets or sets the passengers of the trip.
        /// </summary>
        public List<TravelLogPassenger> Passengers { get; set; }
        /// <summary>
        /// Gets or sets the toll of the trip.
        /// </summary>
        public double Toll { get; set; }
        /// <summary>
        /// Gets or sets the ferry.
        /// </summary>
        /// <value>The ferry.</value>
        public double Ferry { get; set; }
        /// <summary>
        /// Gets or sets the parking.
        /// </summary>
        /// <value>The parking.</value>
        public double Parking { get; set; }
        /// <summary>
        /// Gets or sets the costs.
        /// </summary>
        /// <value>The costs.</value>
        public double Costs { get; set; }
        /// <summary>
        /// Gets or sets the diet.
        /// </summary>
        /// <value>The diet.</value>
        public double Diet { get; set; }
        /// <summary>
        /// Gets or sets the toll comment.
        /// </summary>
        /// <value>The toll comment.</value>
        public string TollComment { get; set; }
        /// <summary>
        /// Gets or sets the heavy load.
        /// </summary>
        /// <value>The heavy load.</value>
        public double HeavyLoad { get; set; }
        /// <summary>
        /// Gets or sets the bad road.
        /// </summary>
        /// <value>The bad road.</value>
        public double BadRoad { get; set; }
        /// <summary>
        /// The TripType enum and the string Type below are separate fields, and nothing here keeps
        /// them in step.
        /// </summary>
        public TripType TripType { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is modified.
        /// </summary>
        /// <value><c>true</c> if this instance is modified; otherwise, <c>false</c>.</value>
        public bool Modified { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is used trip.
        /// </summary>
        public bool UsedTrip { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is merged trip.
        /// </summary>
        public bool MergedTrip { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is closed.
        /// </summary>
        public bool Closed { get; set; }
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public string Type { get; set; }
        /// <summary>
        /// Gets or sets the validation info.
        /// </summary>
        /// <value>The validation info.</value>
        public string ValidationInfo { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="TravelLogTrip"/> is changed.
        /// </summary>
        /// <value><c>true</c> if changed; otherwise, <c>false</c>.</value>
        public bool UsedChanged { get; set; }
        /// <summary>
        /// Has no summary like the fields around it; set when using a trip does not succeed.
        /// </summary>
        public bool UseTripFailed { get; set; }
        public string RegistrationNumber { get; set; }
    }
}
