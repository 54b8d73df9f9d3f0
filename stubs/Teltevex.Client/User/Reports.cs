// Stand-in for the operator's usage reports: counts are written as an XML file under
// <ContentFolder>Service/Reports/ each time they are sent.
using System;
using System.Collections;
using System.IO;
using System.Xml;

namespace Teltevex.Client.User
{
	public class Reports
	{
		static UserClient MyUser;
		static SortedList MyCounts = new SortedList();

		public static void Start(UserClient User)
		{
			MyUser = User;
		}

		public static void Count(string Group, string Value)
		{
			lock (MyCounts)
			{
				string Key = Group + "\t" + Value;
				MyCounts[Key] = (MyCounts.Contains(Key) ? (int)MyCounts[Key] : 0) + 1;
			}
		}

		public static void Count(string Value)
		{
			Count("General", Value);
		}

		/// <summary>
		/// Sends what was counted since the last send, only while the client is logged in.
		/// </summary>
		public static void SendReports()
		{
			if (MyUser == null || !MyUser.IsLoggedIn) return;
			XmlDocument Doc = new XmlDocument();
			XmlElement Root = Doc.CreateElement("Reports");
			Root.SetAttribute("sent", DateTime.Now.ToString("s"));
			Doc.AppendChild(Root);
			lock (MyCounts)
			{
				foreach (DictionaryEntry Entry in MyCounts)
				{
					string[] Key = ((string)Entry.Key).Split('\t');
					XmlElement Count = Doc.CreateElement("Count");
					Count.SetAttribute("group", Key[0]);
					Count.SetAttribute("value", Key[1]);
					Count.SetAttribute("count", Entry.Value.ToString());
					Root.AppendChild(Count);
				}
				MyCounts.Clear();
			}
			string Folder = UserClient.Folder + "Reports" + Path.DirectorySeparatorChar;
			Directory.CreateDirectory(Folder);
			lock (MyCounts)
			{
				// Written beside the folder and then moved in, so a report is never read half written.
				Doc.Save(UserClient.Folder + "Report.tmp");
				File.Move(UserClient.Folder + "Report.tmp", Folder + DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + ".xml");
			}
		}
	}
}
