// Stand-in for the operator's service connection: no server. Logging in only flips IsLoggedIn and
// starts reading command files dropped in <ContentFolder>Service/Commands/.
using System;
using System.IO;
using System.Threading;
using System.Xml;

namespace Teltevex.Client.User
{
	public delegate bool CustomCommandEventHandler(string Title, XmlNode Details);

	public class UserClient
	{
		public event CustomCommandEventHandler OnCustomCommand;

		bool MyLoggedIn;
		Timer MyTimer;

		internal static string Folder
		{
			get { return AppSettings.ContentFolder + "Service" + Path.DirectorySeparatorChar; }
		}

		public bool IsLoggedIn
		{
			get { return MyLoggedIn; }
		}

		public void Login()
		{
			Directory.CreateDirectory(Folder + "Commands");
			MyLoggedIn = true;
			MyTimer = new Timer(new TimerCallback(OnTick), null, 1000, 1000);
		}

		public void Logout()
		{
			MyLoggedIn = false;
			if (MyTimer != null)
			{
				MyTimer.Dispose();
				MyTimer = null;
			}
		}

		/// <summary>
		/// Each command file is raised once, named by its file name and carrying its root element,
		/// and then deleted; a file that cannot be read is logged and deleted too.
		/// </summary>
		void OnTick(object State)
		{
			foreach (string Filename in Directory.GetFiles(Folder + "Commands", "*.xml"))
			{
				try
				{
					XmlDocument Command = new XmlDocument();
					Command.Load(Filename);
					File.Delete(Filename);
					if (OnCustomCommand != null) OnCustomCommand(Path.GetFileNameWithoutExtension(Filename), Command.DocumentElement);
				}
				catch (Exception e)
				{
					Errors.AddError("Custom Command", Path.GetFileName(Filename) + ": " + e.Message, false);
					File.Delete(Filename);
				}
			}
		}
	}
}
