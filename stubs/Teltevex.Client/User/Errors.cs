// Stand-in for the operator's error log: <ContentFolder>Service/Errors.log, a line per error.
using System;
using System.IO;

namespace Teltevex.Client.User
{
	public class Errors
	{
		public static void AddError(string Title, string Details, bool Important)
		{
			string Line = DateTime.Now.ToString("s") + (Important ? " ! " : "   ") + Title + ": " + Details;
			Console.WriteLine(Line);
			lock (typeof(Errors))
			{
				Directory.CreateDirectory(UserClient.Folder);
				File.AppendAllText(UserClient.Folder + "Errors.log", Line + Environment.NewLine);
			}
		}
	}
}
