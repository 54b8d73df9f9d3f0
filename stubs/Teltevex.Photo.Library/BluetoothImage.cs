// Stand-in for the photo library's screen showing a photo sent by Bluetooth.
using System;
using System.Drawing;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.GUI.ThreadSafe;
using Teltevex.Client.TouchGUI;
using Button = Teltevex.Client.TouchGUI.Button;

namespace Teltevex.Photo.Library
{
	public class BluetoothImage : RenderContainer
	{
		public event SimpleEventHandler OnComplete;
		public PhotoImage CurrentImage;

		Button MyContinue = new Button();
		System.Threading.Timer MyTimer;
		/// <summary>
		/// Counts the countdowns, so a tick of a stopped one is ignored.
		/// </summary>
		int MyRun;

		public BluetoothImage()
		{
			Text = Language.Get("BluetoothTitle");
			MyContinue.Text = Language.Get("Continue");
			MyContinue.Symbol = Symbols.ArrowRight;
			MyContinue.ButtonAlignment = ButtonAlignments.CenterLeft;
			MyContinue.OnClick += new SimpleEventHandler(MyContinue_OnClick);
			AddRenderControl(MyContinue);
		}

		/// <summary>
		/// Shows CurrentImage and continues by itself after 15 seconds.
		/// </summary>
		public void StartTimeout()
		{
			StopTimeout();
			MyTimer = new System.Threading.Timer(new System.Threading.TimerCallback(OnTick), MyRun, 15000, System.Threading.Timeout.Infinite);
			Invalidate();
		}

		public void StopTimeout()
		{
			MyRun++;
			if (MyTimer != null) MyTimer.Dispose();
			MyTimer = null;
		}

		void OnTick(object Run)
		{
			try
			{
				BeginInvoke(new VInt(TSTick), Run);
			}
			catch (InvalidOperationException)
			{
				// Closed meanwhile.
			}
		}

		void TSTick(int Run)
		{
			if (Run == MyRun) MyContinue_OnClick(this);
		}

		void MyContinue_OnClick(object Sender)
		{
			StopTimeout();
			if (OnComplete != null) OnComplete(this);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (CurrentImage == null) return;
			int M = Style.DefaultMargin;
			Rectangle Photo = new Rectangle(M, Style.DefaultBarHeight + M * 2, Width - M * 2, MyContinue.Bounds.Top - Style.DefaultBarHeight - M * 3);
			Art.DrawImageInMiddle(e.Graphics, ImageCache.GetImage(CurrentImage.Filename, 1024), Photo, 0);
		}

		protected override void OnResize(EventArgs e)
		{
			int M = Style.DefaultMargin;
			int H = Style.DefaultBarHeight * 2;
			MyContinue.Offset = H / 5;
			MyContinue.Bounds = new Rectangle(Width - M - H * 3, Height - M - H, H * 3, H);
			base.OnResize(e);
		}
	}
}
