// Stand-in for the kiosk framework's title screen: the program's name; a tap starts a session.
using System.Drawing;
using System.Windows.Forms;
using Teltevex.Client.GUI;

namespace Teltevex.Client.TouchGUI
{
	public interface IAttract
	{
		event SimpleEventHandler OnStart;
	}

	public class Attract : RenderContainer, IAttract
	{
		public event SimpleEventHandler OnStart;

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			Style.PaintBackground(e.Graphics, Width, Height, false, true);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Art.DrawTextInMiddle(e.Graphics, AppSettings.AppName, Height * 0.12f, Style.TextBrush, new Rectangle(0, Height / 4, Width, Height / 4));
			Art.DrawTextInCenter(e.Graphics, Language.Get("AttractHelp"), Height * 0.05f, Style.SymbolBrush, new Rectangle(0, Height / 2, Width, Height / 4));
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (OnStart != null && e.Button == MouseButtons.Left) OnStart(this);
		}
	}
}
