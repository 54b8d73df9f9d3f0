/*
 * A swatch control that fills a rounded rectangle with its Colour, using a brush kept in step with
 * that colour.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Teltevex.Client.TouchGUI;

namespace Teltevex.PhotosLive
{
	internal class TouchColour : RenderControl
	{
		public TouchColour()
		{
		}

		private Color MyColour = Color.White;
		public Color Colour
		{
			get
			{
				return this.MyColour;
			}
			set
			{
				this.MyColour = value;
				// The brush is rebuilt on every set so Render always fills with the current
				// colour; the old one is let go.
				this.MyBrush.Dispose();
				this.MyBrush = new SolidBrush(this.MyColour);
				this.Invalidate();
			}
		}

		private Brush MyBrush = new SolidBrush(Color.White);

		public override void Render(Graphics Canvas)
		{
			// Each arc's box is twice Style.Corner, so the corner radius is Style.Corner.
			int Radius = Style.Corner + Style.Corner;
			GraphicsPath Path = new GraphicsPath();
			Path.AddArc(0, 0, Radius, Radius, 180, 90);
			// Offsets of Width - 1 and Height - 1 keep the right and bottom edges inside the
			// control.
			Path.AddArc(this.Width - 1 - Radius, 0, Radius, Radius, 270, 90);
			Path.AddArc(this.Width - 1 - Radius, this.Height - 1 - Radius, Radius, Radius, 0, 90);
			Path.AddArc(0, this.Height - 1 - Radius, Radius, Radius, 90, 90);
			Path.CloseFigure();

			Canvas.FillPath(MyBrush, Path);
			// Partly or fully transparent colours get a black outline so the swatch stays visible.
			if(this.MyColour.A < 255)
			{
				Canvas.DrawPath(Pens.Black, Path);
			}
			Path.Dispose();
		}
	}
}
