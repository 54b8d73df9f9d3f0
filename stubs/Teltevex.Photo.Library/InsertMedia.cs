// Stand-in for the photo library's insert media screen: asks for a card, a stick or Bluetooth photos.
using System;
using System.Drawing;
using Teltevex.Client;
using Teltevex.Client.TouchGUI;

namespace Teltevex.Photo.Library
{
	public class InsertMedia : RenderContainer
	{
		HelpText MyHelp = new HelpText();

		public InsertMedia()
		{
			Text = Language.Get("InsertMediaTitle");
			MyHelp.Text = Language.Get("InsertMediaHelp");
			AddRenderControl(MyHelp);
		}

		protected override void OnResize(EventArgs e)
		{
			InnerBounds = new Rectangle(Width / 8, Height / 4, Width * 3 / 4, Height / 2);
			MyHelp.Bounds = new Rectangle(Width / 8 + Style.DefaultMargin, Height / 4 + Style.DefaultBarHeight + Style.DefaultMargin * 2, Width * 3 / 4 - Style.DefaultMargin * 2, Height / 2 - Style.DefaultBarHeight - Style.DefaultMargin * 3);
			base.OnResize(e);
		}
	}
}
