// Stand-in for the photo library's album theme screen.
using System;
using System.Drawing;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.GUI.ThreadSafe;
using Teltevex.Client.TouchGUI;

namespace Teltevex.Photo.Library
{
	public class ThemeOptions : RenderContainer
	{
		public event ThemeSelectedEventHandler OnSelected;
		public event SimpleEventHandler OnMoreBlank;
		public event SimpleEventHandler OnMoreFull;
		public Album Album;

		public void Refresh(Album NewAlbum)
		{
		}
	}
}
