/*
 * Wraps a single static UserClient session. Start logs in, hooks server custom commands and starts
 * report sending. A timer then calls OnTick after one second and every 30 minutes after that (1000
 * * 60 * 30 ms), and OnTick sends reports only while logged in. Start must run before OnTick,
 * Refresh or Stop, because all three use User.
 */
using System;
using System.Threading;
using Teltevex.Client;
using Teltevex.Client.User;
using System.Xml;

namespace Teltevex.PhotosLive
{
    internal class PhotoClient
    {
        static UserClient User;

        static Timer MyTimer;


        static public void Start()
        {
            User = new UserClient();
            User.OnCustomCommand += new CustomCommandEventHandler(User_OnCustomCommand);
            User.Login();

            Reports.Start(User);

            MyTimer = new Timer(new TimerCallback(OnTick), null, 1000, 1000 * 60 * 30);
        }

        static public void SendReports()
        {
            Reports.SendReports();
        }

        static bool User_OnCustomCommand(string Title, XmlNode Details)
        {
            // Titles are compared in lower case, so Update or UPDATE also trigger an immediate
            // report send on the calling thread. Every title returns false.
            switch (Title.ToLower())
            {
                case "update":
                    OnTick(true);
                    break;
            }

            return false;
        }

        public static void Stop()
        {
            // The timer doubles as the started flag, so a Stop without a prior Start, or a second
            // Stop, does nothing.
            if (MyTimer != null)
            {
                User.Logout();

                MyTimer.Dispose();
                MyTimer = null;
            }
        }

        public static void Refresh()
        {
            // Runs the send on a new thread so the caller doesn't wait for it.
            Thread TS = new Thread(TSRefresh);
            TS.Start();
        }

        static void TSRefresh()
        {
            OnTick(true);
        }

        static void OnTick(object State)
        {
            if (User.IsLoggedIn)
            {
                SendReports();
            }
        }

        static public void AddError(string NewTitle, string NewDetails, bool NewImportant)
        {
            Errors.AddError(NewTitle, NewDetails, NewImportant);
        }

        static public void Count(string Group, string Value)
        {
            Reports.Count(Group, Value);
        }

        static public void Count(string Value)
        {
            Reports.Count(Value);
        }

    }
}
