// Stand-in for the photo library's removable drive watcher.
using System;

namespace Teltevex.Photo.Library
{
	public class DriveMonitor : IDisposable
	{
		public event DriveChange OnInsertMedia;
		public event DriveChange OnRemoveMedia;

		public static string[] GetInsertedDrives()
		{
			return new string[0];
		}

		public void Eject()
		{
		}

		public void Dispose()
		{
		}
	}
}
