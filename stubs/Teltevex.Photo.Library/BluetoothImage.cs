// Stand-in for the photo library's screen showing a photo sent by Bluetooth.
using System;
using System.Drawing;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.GUI.ThreadSafe;
using Teltevex.Client.TouchGUI;

namespace Teltevex.Photo.Library
{
	public class BluetoothImage : RenderContainer
	{
		public event SimpleEventHandler OnComplete;
		public PhotoImage CurrentImage;

		public void StartTimeout()
		{
		}

		public void StopTimeout()
		{
		}
	}
}
