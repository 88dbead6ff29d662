// Stand-in for Google.Apis.Calendar.v3's CalendarService (package Google.Apis.Calendar.v3): the
// calendars and events of the credential's User, kept in the stand-in domain folder
// (STANDIN_CLOUD) as users/<email>/calendar/<calendarId>/calendar.json and
// .../events/<eventId>.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PelveTra.Stubs;

namespace Google.Apis.Calendar.v3
{
    public class CalendarService
    {
        private BaseClientService.Initializer m_initializer;

        public static class Scope
        {
            public const string Calendar = "https://www.googleapis.com/auth/calendar";
        }

        public CalendarService(BaseClientService.Initializer initializer)
        {
            m_initializer = initializer;
            CalendarList = new CalendarListResource(this);
            Calendars = new CalendarsResource(this);
            Events = new EventsResource(this);
        }

        public CalendarListResource CalendarList { get; private set; }

        public CalendarsResource Calendars { get; private set; }

        public EventsResource Events { get; private set; }

        /// <summary>
        /// users/&lt;acting user&gt;/calendar, made when missing.
        /// </summary>
        internal string CalendarsFolder()
        {
            return StandinCloud.UserSubFolder(ServiceAccountCredential.ActingUser(m_initializer), "calendar");
        }

        /// <summary>
        /// The folder of one of the acting user's calendars; a calendar the user doesn't hold is
        /// not found.
        /// </summary>
        internal string CalendarFolder(string calendarId)
        {
            string folder = Path.Combine(CalendarsFolder(), calendarId);
            if (!File.Exists(Path.Combine(folder, "calendar.json")))
            {
                throw new GoogleApiException("calendar", "Not Found: calendar " + calendarId + " [404]") { HttpStatusCode = HttpStatusCode.NotFound };
            }
            return folder;
        }
    }

    public class CalendarListResource
    {
        private CalendarService m_service;

        internal CalendarListResource(CalendarService service)
        {
            m_service = service;
        }

        public ListRequest List()
        {
            return new ListRequest(m_service);
        }

        /// <summary>
        /// The first MaxResults (100 when unset) of the user's calendars.
        /// </summary>
        public class ListRequest
        {
            private CalendarService m_service;

            internal ListRequest(CalendarService service)
            {
                m_service = service;
            }

            public int? MaxResults { get; set; }

            /// <summary>
            /// The library's request also has PageToken, and its result has NextPageToken. Neither
            /// exists here, so calendars past the first MaxResults are never returned.
            /// </summary>
            public Data.CalendarList Execute()
            {
                return new Data.CalendarList
                {
                    Items = Directory.GetDirectories(m_service.CalendarsFolder())
                        .Where(f => File.Exists(Path.Combine(f, "calendar.json")))
                        .Select(f => JsonConvert.DeserializeObject<CalendarListEntry>(File.ReadAllText(Path.Combine(f, "calendar.json"))))
                        .Take(MaxResults ?? 100)
                        .ToList()
                };
            }
        }
    }

    public class CalendarsResource
    {
        private CalendarService m_service;

        internal CalendarsResource(CalendarService service)
        {
            m_service = service;
        }

        public InsertRequest Insert(Data.Calendar body)
        {
            return new InsertRequest(m_service, body);
        }

        /// <summary>
        /// Makes a calendar with a new id for the user.
        /// </summary>
        public class InsertRequest
        {
            private CalendarService m_service;
            private Data.Calendar m_body;

            internal InsertRequest(CalendarService service, Data.Calendar body)
            {
                m_service = service;
                m_body = body;
            }

            public Data.Calendar Execute()
            {
                JObject calendar = JObject.FromObject(m_body);
                calendar["id"] = Guid.NewGuid().ToString("N") + "@group.calendar.google.com";
                string folder = Path.Combine(m_service.CalendarsFolder(), (string)calendar["id"]);
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, "calendar.json"), calendar.ToString());
                return calendar.ToObject<Data.Calendar>();
            }
        }
    }

    public class EventsResource
    {
        private CalendarService m_service;

        internal EventsResource(CalendarService service)
        {
            m_service = service;
        }

        public ListRequest List(string calendarId)
        {
            return new ListRequest(m_service, calendarId);
        }

        public InsertRequest Insert(Event body, string calendarId)
        {
            return new InsertRequest(m_service, body, calendarId);
        }

        /// <summary>
        /// The calendar's events ordered by id, one page of MaxResults (250 when unset); the page
        /// token is the index of the page's first event. With TimeMin, events that end by then are
        /// left out; a recurring event is always listed.
        /// </summary>
        public class ListRequest
        {
            private CalendarService m_service;
            private string m_calendarId;

            internal ListRequest(CalendarService service, string calendarId)
            {
                m_service = service;
                m_calendarId = calendarId;
            }

            public string PageToken { get; set; }

            public int? MaxResults { get; set; }

            public DateTime? TimeMin { get; set; }

            public Data.Events Execute()
            {
                string folder = Path.Combine(m_service.CalendarFolder(m_calendarId), "events");
                List<Event> all = (Directory.Exists(folder) ? Directory.GetFiles(folder, "*.json") : new string[0])
                    .Select(f => JsonConvert.DeserializeObject<Event>(File.ReadAllText(f)))
                    .Where(e => TimeMin == null || EndsAfter(e, TimeMin.Value))
                    .OrderBy(e => e.Id, StringComparer.Ordinal)
                    .ToList();
                int start = string.IsNullOrEmpty(PageToken) ? 0 : int.Parse(PageToken);
                int size = MaxResults ?? 250;
                return new Data.Events
                {
                    Items = all.Skip(start).Take(size).ToList(),
                    NextPageToken = start + size < all.Count ? (start + size).ToString() : null
                };
            }

            private static bool EndsAfter(Event eventEntry, DateTime time)
            {
                if (eventEntry.End == null || (eventEntry.Recurrence != null && eventEntry.Recurrence.Count > 0))
                {
                    return true;
                }
                // An all-day event's end is the day after it, at local midnight.
                DateTime end = eventEntry.End.DateTime ?? DateTime.Parse(eventEntry.End.Date, System.Globalization.CultureInfo.InvariantCulture);
                return end.ToUniversalTime() > time.ToUniversalTime();
            }
        }

        /// <summary>
        /// Stores the event in the calendar, under its own id or a new one; an id the calendar
        /// already holds is a conflict (409).
        /// </summary>
        public class InsertRequest
        {
            private CalendarService m_service;
            private Event m_body;
            private string m_calendarId;

            internal InsertRequest(CalendarService service, Event body, string calendarId)
            {
                m_service = service;
                m_body = body;
                m_calendarId = calendarId;
            }

            public Event Execute()
            {
                string folder = Path.Combine(m_service.CalendarFolder(m_calendarId), "events");
                JObject eventEntry = JObject.FromObject(m_body);
                // Any Id is used as given, whereas the service accepts only base32hex ids
                // (lowercase a–v and digits) 5 to 1024 characters long and refuses others with
                // 400.
                string id = m_body.Id ?? Guid.NewGuid().ToString("N");
                eventEntry["id"] = id;
                string file = Path.Combine(folder, id + ".json");
                if (File.Exists(file))
                {
                    throw new GoogleApiException("calendar", "The requested identifier already exists. [409]") { HttpStatusCode = HttpStatusCode.Conflict };
                }
                Directory.CreateDirectory(folder);
                File.WriteAllText(file, eventEntry.ToString());
                return eventEntry.ToObject<Event>();
            }
        }
    }
}
