// Stand-in for the CD recorder component: the recorder is a folder named by the caller.
using System;
using System.Collections;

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
		public MediaInfo MediaInfo = new MediaInfo();
		public bool IsBurning;
		public bool HasError;
		public string Error;
		public bool Cancel;

		public XPBurnCD(string Drive)
		{
			BurnerDrive = Drive;
		}

		public void AddFile(string Filename, string Name)
		{
		}

		public void RecordDisc(bool Simulate, bool Eject)
		{
		}

		public void Eject()
		{
		}

		public void Dispose()
		{
		}
	}
}
