/*
 * Restores calendar events for one user through the Calendar v3 API, acting as that user with a
 * service-account credential built from a P12 certificate. The constructor builds the authorized
 * service once. RestoreEvent inserts an event into a target calendar.
 * CreateRestoreCalendarIfNotExist finds or creates the calendar whose summary is PelveTraRestore
 * and returns its ID, which can serve as that target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Apis.Calendar.v3;
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Services;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Util.Store;
using Google.Apis.Auth;
using Google.Apis.Requests;
using System.Security.Cryptography.X509Certificates;       


namespace PelveTra
{
    public class CalendarRestoreAPI
    {
        private String m_userAccount;
        private CalendarService m_calendarService;
       
        
        public CalendarRestoreAPI(String userAccount)
        {
            m_userAccount = userAccount;


            var certificate = new X509Certificate2(GlobalVars.P12FilePath, "notasecret", X509KeyStorageFlags.Exportable);

            // User names the account to impersonate, so every request made through
            // m_calendarService runs as m_userAccount with the full calendar scope.
            var initializer = new ServiceAccountCredential.Initializer(GlobalVars.ServiceAccountEmail)
            {
                Scopes = new[] { CalendarService.Scope.Calendar },
                User = m_userAccount
            }.FromCertificate(certificate);

            var credential = new ServiceAccountCredential(initializer);

            m_calendarService = new CalendarService(new Google.Apis.Services.BaseClientService.Initializer()
            {
                HttpClientInitializer = credential,
                ApplicationName = "PelveTra"
            });
        }


        /// <summary>
        /// Returns false for an empty calendar ID. Otherwise it returns true on success and also on
        /// two kinds of failure: an exception whose message contains 409, or an event whose
        /// organizer email ends in group.v.calendar.google.com. Any other exception yields false
        /// and is not logged.
        /// </summary>
        public bool RestoreEvent(Event eventEntry, String restoreCalendarID)
        {
            if (String.IsNullOrEmpty(restoreCalendarID)) return false;

            try
            {
                m_calendarService.Events.Insert(eventEntry, restoreCalendarID).Execute();
            }
            catch (Exception ex)
            {                
                if (ex.Message != null && ex.Message.Contains("409"))
                {
                    return true;
                }

              
                if (eventEntry.Organizer != null && eventEntry.Organizer.Email != null 
                    && eventEntry.Organizer.Email.EndsWith("group.v.calendar.google.com"))
                {
                    return true;
                }
                return false;
            }
            return true;
        }


        /// <summary>
        /// Matches on the summary "PelveTraRestore" and returns that ID. Returns null when the
        /// calendar has to be created and creation fails.
        /// </summary>
        public String CreateRestoreCalendarIfNotExist()
        {
            CalendarListResource.ListRequest listRequest = m_calendarService.CalendarList.List();
            // Only this one page, of at most 200 entries, is searched; no further pages are
            // requested.
            listRequest.MaxResults = 200;
            CalendarList calList = listRequest.Execute();

            foreach (CalendarListEntry calEntry in calList.Items)
            {
                // The match is exact and case-sensitive, and the first matching entry is returned.
                if (calEntry.Summary == "PelveTraRestore")
                {
                    return calEntry.Id;
                }
            }

            //if find no PelveTra calendar, then create one 
            Calendar resultCalendar = new Calendar();
            resultCalendar.Summary = "PelveTraRestore";
            resultCalendar.Description = "This calendar contains restored events using PelveTra.";

            try
            {
                Calendar createdCalendar = m_calendarService.Calendars.Insert(resultCalendar).Execute();

                return createdCalendar.Id;
            }
            catch
            {
                return null;
            }
        }

    }
}
