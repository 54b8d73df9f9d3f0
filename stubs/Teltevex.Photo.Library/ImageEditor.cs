// Stand-in for the photo library's photo editor screen.
using System;
using System.Drawing;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.GUI.ThreadSafe;
using Teltevex.Client.TouchGUI;

namespace Teltevex.Photo.Library
{
	public class ImageEditor : RenderContainer
	{
		public event SimpleEventHandler OnFrameChoice;
		public event SimpleEventHandler OnAddText;
		public event SimpleEventHandler OnComplete;

		public void Refresh(int Index)
		{
		}

		public void Refresh(LayoutPhoto Photo)
		{
		}

		public void AddText(string Text)
		{
		}

		public void AddFrame(Frame NewFrame)
		{
		}

		public void Save()
		{
		}

		public void UpdateTemplates()
		{
		}
	}
}
