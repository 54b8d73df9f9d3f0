// Stand-in for the photo library's album theme list screen: every theme of the album type, full or empty.
using System;
using System.Drawing;
using Teltevex.Client;
using Teltevex.Client.TouchGUI;

namespace Teltevex.Photo.Library
{
	public class ThemeSubOptions : ThemeList
	{
		Album MyAlbum;
		bool MyFull;
		HelpText MyHelp = new HelpText();

		public ThemeSubOptions()
		{
			Text = Language.Get("ThemeOptionsTitle");
			AddRenderControl(MyHelp);
		}

		public void Refresh(Album NewAlbum, bool Full)
		{
			MyAlbum = NewAlbum;
			MyFull = Full;
			MyHelp.Text = Language.Get(Full ? "ThemeFull" : "ThemeBlank");
			OnResize(null);
		}

		protected override void OnResize(EventArgs e)
		{
			int M = Style.DefaultMargin, Bar = Style.DefaultBarHeight;
			MyHelp.Bounds = new Rectangle(M, Bar + M * 2, Width - M * 2, Bar);
			PlaceTiles(0, MyAlbum, MyFull, new Rectangle(M, Bar * 2 + M * 3, Width - M * 2, Height - Bar * 2 - M * 4), 4, int.MaxValue);
			base.OnResize(e);
		}
	}
}
