// Stand-in for the photo library's album or photos choice screen.
using System;
using System.Drawing;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.GUI.ThreadSafe;
using Teltevex.Client.TouchGUI;

namespace Teltevex.Photo.Library
{
	public class AlbumPhotoChoice : RenderContainer
	{
		/// <summary>
		/// 0 for an album, 1 for printing photos.
		/// </summary>
		public event VInt OnSelected;

		Button MyAlbum = new Button();
		Button MyPhotos = new Button();

		public AlbumPhotoChoice()
		{
			Text = Language.Get("ChoiceTitle");
			AddChoice(MyAlbum, 0, "ChoiceAlbum", Symbols.MagicWand);
			AddChoice(MyPhotos, 1, "ChoicePhotos", Symbols.OK);
		}

		void AddChoice(Button Choice, int Index, string Key, Symbols Symbol)
		{
			Choice.Index = Index;
			Choice.Text = Language.Get(Key);
			Choice.Symbol = Symbol;
			Choice.Offset = 25;
			Choice.OnClick += new SimpleEventHandler(Choice_OnClick);
			AddRenderControl(Choice);
		}

		void Choice_OnClick(object Sender)
		{
			if (OnSelected != null) OnSelected(((Button)Sender).Index);
		}

		protected override void OnResize(EventArgs e)
		{
			int M = Style.DefaultMargin;
			int Top = Style.DefaultBarHeight + M * 3;
			int W = (Width - M * 3) / 2;
			MyAlbum.Bounds = new Rectangle(M, Top, W, Height - Top - M);
			MyPhotos.Bounds = new Rectangle(M * 2 + W, Top, W, Height - Top - M);
			base.OnResize(e);
		}
	}
}
