// Stand-in for the photo library's frame picker screen: a grid of the frames in Content/Frames.
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.TouchGUI;

namespace Teltevex.Photo.Library
{
	/// <summary>
	/// A button with a thumbnail of Filename over its face; its Text shows through where the
	/// picture is clear or missing (a video).
	/// </summary>
	public class PictureButton : Button
	{
		public string Filename;

		public override void Render(Graphics Canvas)
		{
			base.Render(Canvas);
			Art.DrawImageInMiddle(Canvas, ImageCache.GetImage(Filename, 256), new Rectangle(0, 0, Width, Height), Style.DefaultMargin);
		}
	}

	public class FrameChoice : RenderContainer
	{
		public event SimpleEventHandler OnComplete;
		ArrayList MyButtons = new ArrayList();

		public FrameChoice()
		{
			Text = Language.Get("FrameChoiceTitle");
		}

		/// <summary>
		/// Showing the screen lists the frames as they are now.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			if (Visible) OnResize(e);
			base.OnVisibleChanged(e);
		}

		protected override void OnResize(EventArgs e)
		{
			ArrayList Frames = Frame.All;
			int M = Style.DefaultMargin;
			int Top = Style.DefaultBarHeight + M * 2;
			int Columns = Math.Max(1, (int)Math.Ceiling(Math.Sqrt(Frames.Count)));
			int W = Width / Columns;
			int H = (Height - Top) / Math.Max(1, (Frames.Count + Columns - 1) / Columns);
			for (int i = 0; i < Math.Max(Frames.Count, MyButtons.Count); i++)
			{
				if (i == MyButtons.Count)
				{
					PictureButton New = new PictureButton();
					New.Index = i;
					New.OnClick += new SimpleEventHandler(Button_OnClick);
					AddRenderControl(New);
					MyButtons.Add(New);
				}
				PictureButton Button = (PictureButton)MyButtons[i];
				Button.Visible = i < Frames.Count;
				if (Button.Visible)
				{
					Button.Filename = ((Frame)Frames[i]).Filename;
					Button.Text = Path.GetFileNameWithoutExtension(Button.Filename);
				}
				Button.Bounds = new Rectangle(i % Columns * W + M, Top + i / Columns * H, W - M * 2, H - M);
			}
			base.OnResize(e);
		}

		void Button_OnClick(object Sender)
		{
			if (OnComplete != null) OnComplete(Frame.All[((Button)Sender).Index]);
		}
	}
}
