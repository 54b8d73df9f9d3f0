// Stand-in for the photo library's Bluetooth receiver: a new photo in the BluetoothFolder setting
// (or in a subfolder named after the sender) is a received photo.
using System;
using System.Collections;
using System.IO;
using System.Threading;

namespace Teltevex.Photo.Library.Bluetooth
{
	public class Radio
	{
		static NewPhotoHandler MyHandlers;
		static System.Threading.Timer MyTimer;
		/// <summary>
		/// Files already told about (or there when watching began), forgotten once they are gone.
		/// </summary>
		static Hashtable MySeen;

		/// <summary>
		/// Raised once per new photo from the timer thread; the first listener starts the watch.
		/// </summary>
		public static event NewPhotoHandler OnNewPhoto
		{
			add
			{
				lock (typeof(Radio))
				{
					MyHandlers += value;
					if (MyTimer != null) return;
					MySeen = new Hashtable();
					foreach (string Photo in GetPhotos()) MySeen[Photo] = Photo;
					MyTimer = new System.Threading.Timer(new TimerCallback(OnTick), null, 1000, 1000);
				}
			}
			remove
			{
				lock (typeof(Radio)) MyHandlers -= value;
			}
		}

		static string[] GetPhotos()
		{
			ArrayList Photos = new ArrayList();
			try
			{
				foreach (string Photo in Directory.GetFiles(PrinterSettings.BluetoothFolder.Replace('\\', Path.DirectorySeparatorChar), "*", SearchOption.AllDirectories))
				{
					if (Images.IsPhoto(Photo)) Photos.Add(Photo);
				}
			}
			catch
			{
			}
			Photos.Sort(StringComparer.Ordinal);
			return (string[])Photos.ToArray(typeof(string));
		}

		static void OnTick(object State)
		{
			if (!Monitor.TryEnter(MyTimer)) return;
			try
			{
				string Root = PrinterSettings.BluetoothFolder.Replace('\\', Path.DirectorySeparatorChar).TrimEnd(Path.DirectorySeparatorChar);
				Hashtable Seen = new Hashtable();
				foreach (string Photo in GetPhotos())
				{
					// A photo still being written waits for the next look.
					if (!MySeen.ContainsKey(Photo) && File.GetLastWriteTimeUtc(Photo) > DateTime.UtcNow.AddSeconds(-1)) continue;
					Seen[Photo] = Photo;
					if (MySeen.ContainsKey(Photo) || !File.Exists(Photo)) continue;
					string Folder = Path.GetDirectoryName(Photo);
					string Sender = (Folder == Root) ? "" : Path.GetFileName(Folder);
					try
					{
						if (MyHandlers != null) MyHandlers(Photo, Sender);
					}
					catch (Exception Error)
					{
						// A listener closing down must not end the program from this thread.
						Console.WriteLine(Error);
					}
				}
				MySeen = Seen;
			}
			finally
			{
				Monitor.Exit(MyTimer);
			}
		}
	}
}
