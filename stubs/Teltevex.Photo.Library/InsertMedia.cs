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
		System.Windows.Forms.Timer MyTimer = new System.Windows.Forms.Timer();

		public InsertMedia()
		{
			Text = Language.Get("InsertMediaTitle");
			MyHelp.Text = Language.Get("InsertMediaHelp");
			AddRenderControl(MyHelp);
			MyTimer.Interval = 500;
			MyTimer.Tick += new EventHandler(MyTimer_Tick);
		}

		/// <summary>
		/// While a drive is read, the help counts what is found so far.
		/// </summary>
		void MyTimer_Tick(object Sender, EventArgs e)
		{
			string Help = LoadMedia2.Stopped ? Language.Get("InsertMediaHelp") : Language.Get("InsertMediaLoading", Images.Count + Images.CountVideos);
			if (MyHelp.Text != Help) MyHelp.Text = Help;
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			MyTimer.Enabled = Visible;
			base.OnVisibleChanged(e);
		}

		protected override void OnResize(EventArgs e)
		{
			InnerBounds = new Rectangle(Width / 8, Height / 4, Width * 3 / 4, Height / 2);
			MyHelp.Bounds = new Rectangle(Width / 8 + Style.DefaultMargin, Height / 4 + Style.DefaultBarHeight + Style.DefaultMargin * 2, Width * 3 / 4 - Style.DefaultMargin * 2, Height / 2 - Style.DefaultBarHeight - Style.DefaultMargin * 3);
			base.OnResize(e);
		}
	}
}
