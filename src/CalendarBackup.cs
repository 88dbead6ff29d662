/*
 * Backs up every calendar in the user's calendar list, writing one indented JSON file per calendar
 * into a per-user folder named for the current date. The constructor builds a Calendar API client
 * that acts as the profile's account through a service-account certificate. DoBackup makes sure
 * that folder exists and then walks the calendar list. For each calendar, the events from today
 * onward are paged into memory and written in one go. GlobalVars.ShouldStop is checked between
 * calendars, and an optional BackupForm is shown each calendar's name on its UI thread.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Calendar.v3;
using Google.Apis.Services;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.IO;
using Google.Apis.Calendar.v3.Data;

namespace PelveTra
{
    public class CalendarBackup
    {
        private UserProfile m_userProfile;
        /// <summary>
        /// Set once at construction from the current date, so an object kept past midnight still
        /// writes into the earlier day's folder.
        /// </summary>
        private string m_calendarBackupFolder;
        private CalendarService m_calendarService;

        public CalendarBackup(UserProfile up)
        {
            m_userProfile = up;

            m_calendarBackupFolder = CalendarBackupUtility.GetCurrentCalendarBackupFolder(up);

            //https://developers.google.com/google-apps/calendar/v3/reference/events/insert
            //https://developers.google.com/google-apps/calendar/create-events
            //https://developers.google.com/google-apps/calendar/v3/reference
            X509Certificate2 certificate = new X509Certificate2(GlobalVars.P12FilePath, "notasecret",

            X509KeyStorageFlags.Exportable);

            // Setting User makes the service-account credential act for that account, so the
            // calendars and events read are the profile user's own.
            ServiceAccountCredential credential = new ServiceAccountCredential(
                    new ServiceAccountCredential.Initializer(GlobalVars.ServiceAccountEmail)
                    {
                        Scopes = new[] { CalendarService.Scope.Calendar },
                        User = m_userProfile.Account
                    }.FromCertificate(certificate));

            m_calendarService = new CalendarService(new BaseClientService.Initializer()
            {
                HttpClientInitializer = credential,
                ApplicationName = "PelveTra"
            });
        }

        public void DoBackup(BackupForm backupForm)
        {
            if (!Directory.Exists(m_calendarBackupFolder))
            {
                Directory.CreateDirectory(m_calendarBackupFolder);
            }

            BackupToJsonFile(backupForm);
        }

        private void BackupToJsonFile(BackupForm backupForm)
        {
            // One list request is made, with MaxResults raised to 200, and the loop below works
            // only on the items of that response.
            CalendarListResource.ListRequest lr = m_calendarService.CalendarList.List();

            //instruct the request to return more calendars than the default
            lr.MaxResults = 200;

            CalendarList apiCallResult = lr.Execute();

            foreach (var calEntry in apiCallResult.Items)
            {
                if (GlobalVars.ShouldStop)
                {
                    return;
                }

                // Entries without an Id are skipped, since the events request for a calendar is
                // built from its Id.
                if (calEntry.Id == null)
                {
                    continue;
                }

                if(backupForm != null)
                {
                    // Send runs the update on the form's synchronization context and waits for it,
                    // so the UI shows this calendar before its events are fetched.
                    BackupForm.SynContext.Send(backupForm.UpdateCalendarProcessUI, calEntry.Summary);
                }

                BackupOneCalendar(calEntry);
            }
        }
        private void BackupOneCalendar(CalendarListEntry calEntry)
        {
            if (GlobalVars.ShouldStop)
            {
                return;
            }

            // A null token asks for the first page. Each response's NextPageToken feeds the next
            // request until it comes back null.
            string pageToken = null;
            //Save all the events to the file in one time
            List<Event> eventList = new List<Event>();
            do
            {
                //https://developers.google.com/google-apps/calendar/v3/reference/events/list?hl=en
                EventsResource.ListRequest lr = m_calendarService.Events.List(calEntry.Id);
                lr.PageToken = pageToken;
                lr.MaxResults = 500;
                // TimeMin is midnight of today in local time, so only events from today onward are
                // fetched and older history is not part of the backup.
                lr.TimeMin = DateTime.Now.Date;
                

                try
                {
                    Events events = lr.Execute();

                    eventList.AddRange(events.Items);
                    pageToken = events.NextPageToken;
                }
                catch (Exception ex)
                {
                    // Any failing page abandons the whole calendar: the pages already gathered are
                    // dropped and no file is written for it.
                    GlobalVars.ErrorLogger.Error("No events are found. Message: " + ex.Message);
                    return;
                }

            } while (pageToken != null);

            // An empty summary becomes "Untitled Calendar". WriteAllText replaces an existing
            // file, so a second run on the same day overwrites it.
            string shortFileName = CalendarBackupUtility.GetNormalizedCalendarName(calEntry.Summary);
            string fullPathFileName = m_calendarBackupFolder + "\\" + shortFileName + ".json";
            File.WriteAllText(fullPathFileName, JsonConvert.SerializeObject(eventList, Formatting.Indented));
        }
    }
}
