// Stand-in for the photo library's album or photos choice screen.
using System;
using System.Drawing;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.GUI.ThreadSafe;
using Teltevex.Client.TouchGUI;

namespace Teltevex.Photo.Library
{
	public class AlbumPhotoChoice : RenderContainer
	{
		public event VInt OnSelected;
	}
}
