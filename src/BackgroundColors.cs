/*
 * Builds a grid of colour swatches; a click on any one raises OnComplete with that swatch's
 * colour. MyColors keeps the swatches in creation order, which OnResize follows row by row.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using Teltevex.Client;
using Teltevex.Client.TouchGUI;

namespace Teltevex.PhotosLive
{
	internal class BackgroundColors : RenderContainer
	{
		private ArrayList MyColors = new ArrayList();

		public BackgroundColors(bool Album, Boolean NewAllowTransparent)
		{
			TouchColour MyTC = null;

			// When transparency is allowed, a transparent swatch is added first, so it takes the
			// top-left cell.
			if(NewAllowTransparent == true)
			{
				this.Text = Language.Get("LayoutTextBackColor");
				MyTC = new TouchColour();
				MyTC.Colour = Color.Transparent;
				MyTC.OnClick += new SimpleEventHandler(TC_OnClick);
				this.AddRenderControl(MyTC);
				MyColors.Add(MyTC);
			}
			else
			{
				if(Album == true)
				{
					this.Text = Language.Get("AlbumPageBackColor");
				}
				else
				{
					this.Text = Language.Get("LayoutTextColor");
				}
			}

			int R = 0;
			int G = 0;
			int B = 0;

			// Steps R, then G, then B through 0, 51, ..., 255 like an odometer: six values per
			// channel, giving 216 swatches.
			do
			{
				MyTC = new TouchColour();
				MyTC.Colour = Color.FromArgb(R, G, B);
				MyTC.OnClick += new SimpleEventHandler(TC_OnClick);
				this.AddRenderControl(MyTC);
				MyColors.Add(MyTC);

				R += 51;
				if(R > 255)
				{
					R = 0;
					G += 51;
					if(G > 255)
					{
						G = 0;
						B += 51;
					}
				}
			}
			while(B <= 255);
		}

		public event SimpleEventHandler OnComplete;

		private void TC_OnClick(object Sender)
		{
			if(OnComplete != null)
			{
				OnComplete(((TouchColour)Sender).Colour);
			}
		}

		protected override void OnResize(EventArgs e)
		{
			// 240 cells hold the 216 swatches plus the optional transparent one.
			int MaxNumAcross = 20;
			int MaxNumDown = 12;

			// Integer division truncates before the float: a width of 430 gives 410 / 20 = 20.
			float X = (this.Width - 20) / MaxNumAcross;
			float Y = (this.Height - 20) / MaxNumDown;
			int CurrX = 0;
			int CurrY = 0;

			TouchColour TC = null;
			for(int i = 0; i < this.MyColors.Count; i++)
			{
				TC = (TouchColour)this.MyColors[i];
				// Rows start below a top band of 10% of the height, and each swatch fills 95% by
				// 92% of its cell.
				TC.Bounds = new Rectangle(10 + (int)(X * CurrX), 10 + (int)((float)(this.Height) * 0.1) + (int)(Y * CurrY), (int)(X * 0.95f), (int)(Y * 0.92f));
				CurrX ++;
				if(CurrX == MaxNumAcross)
				{
					CurrX = 0;
					CurrY ++;
				}
			}

			base.OnResize(e);
		}
	}
}
