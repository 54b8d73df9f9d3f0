// Stand-in for the photo library's photo list screen.
using System;
using System.Drawing;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.GUI.ThreadSafe;
using Teltevex.Client.TouchGUI;

namespace Teltevex.Photo.Library
{
	public class ViewImages : RenderContainer
	{
		public event VInt OnView;
		public event SimpleEventHandler OnPrint;
		public event SimpleEventHandler OnBurn;
		public string Folder;

		public void Refresh(bool Reset)
		{
		}
	}
}
