// Stand-in for the photo library's photo print agreement screen.
using System;
using System.Drawing;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.GUI.ThreadSafe;
using Teltevex.Client.TouchGUI;

namespace Teltevex.Photo.Library
{
	public class PrintPhotoAgreement : RenderContainer
	{
		public event SimpleEventHandler OnComplete;
		public bool HasPromotion;
	}
}
