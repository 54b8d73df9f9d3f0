// Stand-in for the photo library's removable drive watcher: each folder directly inside the
// DrivesFolder setting is an inserted drive.
using System;
using System.Collections;
using System.IO;
using System.Threading;

namespace Teltevex.Photo.Library
{
	public class DriveMonitor : IDisposable
	{
		/// <summary>
		/// Raised from the timer thread.
		/// </summary>
		public event DriveChange OnInsertMedia;
		public event DriveChange OnRemoveMedia;

		/// <summary>
		/// Ejected drives, hidden until they are taken out.
		/// </summary>
		static ArrayList MyHidden = new ArrayList();
		/// <summary>
		/// Drives present at the last look; those present at the start raise nothing.
		/// </summary>
		ArrayList MyKnown = new ArrayList(GetDrives());
		System.Threading.Timer MyTimer;

		public DriveMonitor()
		{
			MyTimer = new System.Threading.Timer(new TimerCallback(OnTick), null, 1000, 1000);
		}

		/// <summary>
		/// Every drive in path order, ejected ones too; forgets ejected drives that are gone.
		/// </summary>
		static string[] GetDrives()
		{
			string[] Drives;
			try
			{
				Drives = Directory.GetDirectories(PrinterSettings.DrivesFolder.Replace('\\', Path.DirectorySeparatorChar));
			}
			catch
			{
				Drives = new string[0];
			}
			Array.Sort(Drives, StringComparer.Ordinal);
			lock (MyHidden)
			{
				for (int i = MyHidden.Count - 1; i >= 0; i--) if (Array.IndexOf(Drives, MyHidden[i]) < 0) MyHidden.RemoveAt(i);
			}
			return Drives;
		}

		public static string[] GetInsertedDrives()
		{
			ArrayList Drives = new ArrayList(GetDrives());
			lock (MyHidden)
			{
				foreach (string Drive in MyHidden) Drives.Remove(Drive);
			}
			return (string[])Drives.ToArray(typeof(string));
		}

		/// <summary>
		/// Hides the drives in now until they are taken out, so they start no session.
		/// </summary>
		public void Eject()
		{
			string[] Drives = GetDrives();
			lock (MyHidden) MyHidden.AddRange(Drives);
		}

		void OnTick(object State)
		{
			if (!Monitor.TryEnter(MyKnown)) return;
			try
			{
				string[] Drives = GetDrives();
				foreach (string Drive in MyKnown.ToArray())
				{
					if (Array.IndexOf(Drives, Drive) >= 0) continue;
					MyKnown.Remove(Drive);
					if (OnRemoveMedia != null) OnRemoveMedia(Drive);
				}
				string[] Inserted = GetInsertedDrives();
				foreach (string Drive in Drives)
				{
					if (MyKnown.Contains(Drive)) continue;
					MyKnown.Add(Drive);
					if ((Array.IndexOf(Inserted, Drive) >= 0) && (OnInsertMedia != null)) OnInsertMedia(Drive);
				}
			}
			catch (Exception Error)
			{
				// A listener closing down must not end the program from this thread.
				Console.WriteLine(Error);
			}
			finally
			{
				Monitor.Exit(MyKnown);
			}
		}

		public void Dispose()
		{
			if (MyTimer != null) MyTimer.Dispose();
			MyTimer = null;
		}
	}
}
