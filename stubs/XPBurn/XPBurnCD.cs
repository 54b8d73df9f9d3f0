// Stand-in for the CD recorder component: the recorder is a folder named by the caller, the disc is what it holds.
using System;
using System.Collections;
using System.IO;
using System.Threading;

namespace XPBurn
{
	public delegate void NotifyCDProgress(int nCompletedSteps, int nTotalSteps);

	public class MediaInfo
	{
		public bool isBlank;
	}

	public class XPBurnCD : IDisposable
	{
		public event NotifyCDProgress BlockProgress;
		public ArrayList RecorderDrives = new ArrayList();
		public string BurnerDrive;
		public bool IsBurning;
		public bool HasError;
		public string Error;
		public bool Cancel;
		string MyDrive;
		ArrayList MyFiles = new ArrayList();
		Thread MyThread;

		/// <summary>
		/// The folder Drive is the one recorder when it exists.
		/// </summary>
		public XPBurnCD(string Drive)
		{
			BurnerDrive = Drive;
			MyDrive = Drive.Replace('\\', Path.DirectorySeparatorChar).TrimEnd(Path.DirectorySeparatorChar);
			if (Directory.Exists(MyDrive)) RecorderDrives.Add(Drive);
		}

		/// <summary>
		/// Read afresh each time: the disc is blank when the folder holds no files.
		/// </summary>
		public MediaInfo MediaInfo
		{
			get
			{
				MediaInfo Info = new MediaInfo();
				Info.isBlank = Directory.GetFiles(MyDrive, "*", SearchOption.AllDirectories).Length == 0;
				return Info;
			}
		}

		public void AddFile(string Filename, string Name)
		{
			MyFiles.Add(new string[] { Filename, Name });
		}

		/// <summary>
		/// Copies the added files into the folder on a thread of its own, one step a file; a
		/// simulation copies nothing. The disc stays in the drive after Eject is asked for, so what
		/// was written can be seen: the wait for the next blank disc ejects it.
		/// </summary>
		public void RecordDisc(bool Simulate, bool Eject)
		{
			IsBurning = true;
			MyThread = new Thread(Record);
			MyThread.Start(Simulate);
		}

		void Record(object Simulate)
		{
			try
			{
				for (int i = 0; i < MyFiles.Count && !Cancel; i++)
				{
					string[] Entry = (string[])MyFiles[i];
					if (!(bool)Simulate) File.Copy(Entry[0], Path.Combine(MyDrive, Entry[1]));
					if (BlockProgress != null) BlockProgress(i + 1, MyFiles.Count);
				}
			}
			catch (Exception e)
			{
				Error = e.Message;
				HasError = true;
			}
			IsBurning = false;
		}

		/// <summary>
		/// Moves what the disc holds into a new folder numbered n in "drive-ejected" beside it.
		/// </summary>
		public void Eject()
		{
			string Folder = MyDrive + "-ejected" + Path.DirectorySeparatorChar;
			int N = 1;
			while (Directory.Exists(Folder + N)) N++;
			Folder += N;
			Directory.CreateDirectory(Folder);
			foreach (string Name in Directory.GetFiles(MyDrive)) File.Move(Name, Path.Combine(Folder, Path.GetFileName(Name)));
			foreach (string Sub in Directory.GetDirectories(MyDrive)) Directory.Move(Sub, Path.Combine(Folder, Path.GetFileName(Sub)));
		}

		/// <summary>
		/// Lets the recorder go: a burn still running stops after the file it is writing.
		/// </summary>
		public void Dispose()
		{
			Cancel = true;
			if (MyThread != null) MyThread.Join();
		}
	}
}
