// Stand-in for the data classes of Google.Apis.Calendar.v3 (package Google.Apis.Calendar.v3),
// with Google's JSON names, as the backup files and the stand-in domain folder hold them.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Google.Apis.Calendar.v3.Data
{
    public class Calendar
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("summary")]
        public string Summary { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }
    }

    public class CalendarList
    {
        [JsonProperty("items")]
        public IList<CalendarListEntry> Items { get; set; }
    }

    public class CalendarListEntry
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("summary")]
        public string Summary { get; set; }
    }

    /// <summary>
    /// Holds only these fields, whereas the library's Event also has description, attendees and
    /// more. Json.NET drops JSON members that have no property here, so reading and writing through
    /// this stub loses them.
    /// </summary>
    public class Event
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("summary")]
        public string Summary { get; set; }

        [JsonProperty("location")]
        public string Location { get; set; }

        [JsonProperty("start")]
        public EventDateTime Start { get; set; }

        [JsonProperty("end")]
        public EventDateTime End { get; set; }

        [JsonProperty("recurrence")]
        public IList<string> Recurrence { get; set; }

        [JsonProperty("organizer")]
        public OrganizerData Organizer { get; set; }

        public class OrganizerData
        {
            [JsonProperty("email")]
            public string Email { get; set; }
        }
    }

    /// <summary>
    /// DateTime for a timed event; Date ("yyyy-MM-dd") for an all-day one.
    /// </summary>
    public class EventDateTime
    {
        [JsonProperty("date")]
        public string Date { get; set; }

        [JsonProperty("dateTime")]
        public DateTime? DateTime { get; set; }
    }

    public class Events
    {
        [JsonProperty("items")]
        public IList<Event> Items { get; set; }

        [JsonProperty("nextPageToken")]
        public string NextPageToken { get; set; }
    }
}
