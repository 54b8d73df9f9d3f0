/*
 * Presents a centred box of choices for where a page background colour should go, and exposes the
 * choice through three flags. The constructor makes ten buttons whose Index is their position in
 * the language key list. Refresh shows the subset that fits the album's layout and lays them out
 * again. A click sets ApplyToAll, ApplyToLeft and ApplyToRight before raising OnSelect, so a
 * handler reads the flags from the sender.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.TouchGUI;
using Teltevex.Photo.Library;
using Button = Teltevex.Client.TouchGUI.Button;

namespace Teltevex.PhotosLive
{
	internal class BackgroundApply: RenderContainer
	{
		public event SimpleEventHandler OnSelect;
		
		ArrayList MyButtons = new ArrayList();
		
		bool MyApplyToLeft = false;
		bool MyApplyToRight = false;
		bool MyApplyToAll = false;
		
		public BackgroundApply()
		{
			Text = Language.Get("AlbumPageBackColor");
			
			// The order of these keys fixes the Index values that B_OnClick and Refresh test.
			string[] Lanstrings = new string[] {"AlbumPageBackApplyAll", "AlbumPageBackApplyOne", "AlbumPageBackApplyAllLeft", "AlbumPageBackApplyAllRight", "AlbumPageBackApplyAllTop", "AlbumPageBackApplyAllBottom", "AlbumPageBackApplyLeft", "AlbumPageBackApplyRight", "AlbumPageBackApplyTop", "AlbumPageBackApplyBottom"};
			Button TB;
			for (int Count = 0; Count < Lanstrings.Length; Count++)
			{
				TB = new Button();
				TB.Text = Language.Get(Lanstrings[Count]);
				TB.Index = Count;
				TB.OnClick += new SimpleEventHandler(B_OnClick);
				TB.Visible = true;
				AddRenderControl(TB);
				MyButtons.Add(TB);
			}
		}
		
		void B_OnClick(object Sender)
		{
			int Index = ((Button)Sender).Index;
			
			// The top and bottom choices reuse the left and right flags. Index 0 sets all three
			// flags, 1 sets left only, 4 (all top) sets all and left, and 9 (bottom) sets right
			// only.
			MyApplyToAll = ((Index == 0) || (Index == 2) || (Index == 3) || (Index == 4) || (Index == 5));
			MyApplyToLeft = ((Index == 0) || (Index == 1) || (Index == 2) || (Index == 4) || (Index == 6) || (Index == 8));
			MyApplyToRight = ((Index == 0) || (Index == 3) || (Index == 5) || (Index == 7) || (Index == 9));
			
			if (OnSelect != null) OnSelect(this);
		}
		
		public bool ApplyToLeft
		{
			get { return MyApplyToLeft; }
		}
		
		public bool ApplyToRight
		{
			get { return MyApplyToRight; }
		}
		
		public bool ApplyToAll
		{
			get { return MyApplyToAll; }
		}
		
		/// <summary>
		/// Hides every button, then shows 0 always and 1 only for an album that is not double. It
		/// then shows 2, 3, 6 and 7 for a vertical fold, or 4, 5, 8 and 9 for a horizontal one; any
		/// other fold leaves just the first ones.
		/// </summary>
		public void Refresh(bool NewDouble, AlbumFolds NewFold)
		{
			Button B;
			for (int Count = 0; Count < MyButtons.Count; Count++)
			{
				B = (Button)MyButtons[Count];
				B.Visible = false;
			}
			
			((Button)MyButtons[0]).Visible = true;
			
			if (!NewDouble)
			{
				((Button)MyButtons[1]).Visible = true;
			}
			
			switch(NewFold)
			{
				case AlbumFolds.Vertical:
					((Button)MyButtons[2]).Visible = true;
					((Button)MyButtons[3]).Visible = true;
					((Button)MyButtons[6]).Visible = true;
					((Button)MyButtons[7]).Visible = true;
					break;
				case AlbumFolds.Horizontal:
					((Button)MyButtons[4]).Visible = true;
					((Button)MyButtons[5]).Visible = true;
					((Button)MyButtons[8]).Visible = true;
					((Button)MyButtons[9]).Visible = true;
					break;
			}
			// The layout depends on which buttons are visible, so it must run after the visibility
			// changes.
			OnResize(null);

		}
		
		protected override void OnResize(EventArgs e)
		{
			// The box is a third of the width plus a margin on each side. Its height covers the
			// title bar plus one 1.5-bar row for each visible button. With a 40 pixel bar and a 10
			// pixel margin, three buttons give 60 + 3 × 65 = 255 pixels.
			int BoxWidth = Width / 3;

			int BoxHeight = Style.DefaultMargin * 2 + Style.DefaultBarHeight;

			Button B;
			for (int Count = 0; Count < MyButtons.Count; Count++)
			{
				B = (Button)MyButtons[Count];
				if (B.Visible)
				{
					BoxHeight += Style.DefaultMargin / 2 + (int)(Style.DefaultBarHeight * 1.5);
				}
			}
			
			InnerBounds = new Rectangle((Width - BoxWidth) / 2 - Style.DefaultMargin, (Height - BoxHeight) / 2 - Style.DefaultMargin, BoxWidth + Style.DefaultMargin * 2, BoxHeight);

			int HeightPoint = InnerBounds.Top + Style.DefaultMargin * 2 + Style.DefaultBarHeight;
			// Visible buttons stack down from below the title with half-margin gaps, while hidden
			// buttons keep their old bounds.
			for (int Count = 0; Count < MyButtons.Count; Count++)
			{
				B = (Button)MyButtons[Count];
				if (B.Visible)
				{						
					B.Bounds = new Rectangle(InnerBounds.Left + Style.DefaultMargin, HeightPoint, InnerBounds.Width - Style.DefaultMargin * 2, (int)(Style.DefaultBarHeight * 1.5));

					HeightPoint += Style.DefaultMargin / 2 + (int)(Style.DefaultBarHeight * 1.5);
				}
			}
			base.OnResize(e);
		}
	}
}
