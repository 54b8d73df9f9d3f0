// Stand-in for the photo library's card reader: finds the photos and videos on a drive.
using System;
using System.IO;
using Teltevex.Client.GUI.ThreadSafe;

namespace Teltevex.Photo.Library
{
	public class LoadMedia2
	{
		public static event VEmpty OnCounted;
		/// <summary>
		/// The drive or folder to read.
		/// </summary>
		public static string Letter;
		/// <summary>
		/// Photos and videos found by the last finished scan.
		/// </summary>
		public static int Total;

		static object MyLock = new object();
		static volatile int MyRun;
		static bool MyStopped = true;

		public static bool Stopped
		{
			get { return MyStopped; }
		}

		/// <summary>
		/// Replaces the session's photos with every photo and video under Letter, in path order,
		/// then raises OnCounted; a scan stopped on the way raises nothing. A folder that cannot be
		/// read counts nothing.
		/// </summary>
		public static void Start()
		{
			int Run;
			lock (MyLock)
			{
				Run = ++MyRun;
				MyStopped = false;
			}
			Images.Clear();
			string Folder = Letter.Replace('\\', Path.DirectorySeparatorChar).TrimEnd(Path.DirectorySeparatorChar);
			string[] Files;
			try
			{
				Files = Directory.GetFiles(Folder, "*", SearchOption.AllDirectories);
			}
			catch
			{
				Files = new string[0];
			}
			Array.Sort(Files, StringComparer.Ordinal);
			int Found = 0;
			foreach (string File in Files)
			{
				if (Run != MyRun) return;
				if (!Images.IsPhoto(File) && !Images.IsVideo(File)) continue;
				Images.Add(File, Path.GetDirectoryName(File).Substring(Folder.Length).Trim(Path.DirectorySeparatorChar));
				Found++;
			}
			lock (MyLock)
			{
				if (Run != MyRun) return;
				Total = Found;
				MyStopped = true;
			}
			if (OnCounted != null) OnCounted();
		}

		/// <summary>
		/// Ends a running scan at its next file; Clear also empties the session's photos.
		/// </summary>
		public static void Stop(bool Clear)
		{
			lock (MyLock)
			{
				MyRun++;
				MyStopped = true;
			}
			if (Clear) Images.Clear();
		}
	}
}
