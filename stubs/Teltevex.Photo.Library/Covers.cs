// Stand-in for the photo library's album cover screen.
using System;
using System.Drawing;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.GUI.ThreadSafe;
using Teltevex.Client.TouchGUI;

namespace Teltevex.Photo.Library
{
	public class Covers : RenderContainer
	{
		public event VCover OnSelected;
		public int CoverCount;

		public void LoadCoverGroups(Album NewAlbum)
		{
		}
	}
}
