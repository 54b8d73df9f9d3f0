// Stand-in for the photo library's photo frame.
using System;
using System.Collections;
using System.IO;
using Teltevex.Client;

namespace Teltevex.Photo.Library
{
	/// <summary>
	/// A picture from Content/Frames drawn over a photo.
	/// </summary>
	public class Frame
	{
		static ArrayList MyFrames;
		public string Filename;

		public Frame(string Filename)
		{
			this.Filename = Filename;
		}

		/// <summary>
		/// The frames in Content/Frames, shared by every frame picker; read on first use and again
		/// by Load.
		/// </summary>
		public static ArrayList All
		{
			get
			{
				if (MyFrames == null) Load();
				return MyFrames;
			}
		}

		public static void Load()
		{
			ArrayList Frames = new ArrayList();
			string Folder = Path.Combine(AppSettings.ContentFolder, "Frames");
			if (Directory.Exists(Folder))
			{
				string[] Files = Directory.GetFiles(Folder, "*.png");
				Array.Sort(Files);
				foreach (string File in Files) Frames.Add(new Frame(File));
			}
			MyFrames = Frames;
		}
	}
}
