// Stand-in for the photo library's album editor screen.
using System;
using System.Drawing;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.GUI.ThreadSafe;
using Teltevex.Client.TouchGUI;

namespace Teltevex.Photo.Library
{
	public class AlbumEditor : RenderContainer
	{
		public event LayoutPhotoEditHandler OnLayoutPhotoEdit;
		public event LayoutPhotoEditHandler OnLayoutPhotoFrame;
		public event LayoutTextEditHandler OnLayoutTextEdit;
		public event LayoutTextEditHandler OnLayoutTextColor;
		public event LayoutTextEditHandler OnLayoutTextFont;
		public event LayoutTextEditHandler OnLayoutTextFontSize;
		public event LayoutTextEditHandler OnLayoutTextBackColor;
		public event SimpleEventHandler OnLayoutPageBackColorEdit;
		public event SimpleEventHandler OnChangeAlbumCover;
		public event SimpleEventHandler OnSave;
		public event SimpleEventHandler OnComplete;
		public Layout CurrentLayout;
		public LayoutPage CurrentPage;
		public bool Full;
		public Cover Cover;

		public void Refresh(Layout NewLayout, bool NewFull, bool Reset)
		{
		}

		public void AddFrame(Frame NewFrame)
		{
		}

		public void ChangeBackColor(Color Value, bool All, bool Left, bool Right)
		{
		}

		public void ChangeBackImage(string Value, bool All, bool Left, bool Right)
		{
		}

		public bool SaveToDrive(string Name, string CoverName)
		{
			return false;
		}

		public bool SaveToHardDrive(string Name, string CoverName)
		{
			return false;
		}
	}
}
