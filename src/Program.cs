/*
 * Starts PhotoClient, runs PhotosLiveForm until it closes, then stops PhotoClient.
 */
using System;
using System.Windows.Forms;

namespace Teltevex.PhotosLive
{
	internal class Program
	{
		[STAThread]
		static void Main()
		{
			PhotoClient.Start();
			Application.Run(new PhotosLiveForm());
			PhotoClient.Stop();
		}
	}
}
