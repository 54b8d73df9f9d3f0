/*
 * Offers two buttons that let the user choose whether to change the album page's background colour
 * or its background image. Each click records the choice and raises OnSelect, and the handler then
 * reads ChangeColor to learn which button was pressed. OnResize stacks both buttons in a frame
 * centred on the screen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Teltevex.Client;
using Teltevex.Client.TouchGUI;
using Teltevex.Client.GUI;
using Button = Teltevex.Client.TouchGUI.Button;

namespace Teltevex.PhotosLive
{
    internal class BackgroundChoices : RenderContainer
    {
        public event SimpleEventHandler OnSelect;

        private Button MyPageColor = new Button();
        private Button MyPageImage = new Button();

        /// <summary>
        /// Starts as true, so ChangeColor reports colour until the image button has been clicked.
        /// </summary>
        private bool MyChangeColor = true;

        public BackgroundChoices()
        {
            this.Text = Language.Get("AlbumPageBackColor");

            base.AddRenderControl(MyPageColor);
            base.AddRenderControl(MyPageImage);

            this.MyPageColor.Text = Language.Get("AlbumPageBackColorChange");
            this.MyPageImage.Text = Language.Get("AlbumPageBackImageChange");

            this.MyPageColor.OnClick += new SimpleEventHandler(MyPageColor_OnClick);
            this.MyPageImage.OnClick += new SimpleEventHandler(MyPageImage_OnClick);
        }

        private void MyPageImage_OnClick(Object Sender)
        {
            // The choice is stored before OnSelect fires, so a handler that reads ChangeColor
            // already sees it.
            MyChangeColor = false;
            if (OnSelect != null)
            {
                OnSelect(this);
            }
        }

        private void MyPageColor_OnClick(Object Sender)
        {
            MyChangeColor = true;
            if (OnSelect != null)
            {
                OnSelect(this);
            }
        }

        public bool ChangeColor
        {
            get { return MyChangeColor; }
        }

        protected override void OnResize(EventArgs e)
        {
            // Buttons take a third of the width: a width of 900 gives 300-pixel buttons starting
            // at x 300.
            int BoxWidth = this.Width / 3;
            int BoxHeight = (Style.DefaultMargin * 4) + (Style.DefaultBarHeight * 4);

            // The frame is one margin wider than the buttons on each side and is centred
            // vertically around the box.
            base.InnerBounds = new Rectangle((this.Width - BoxWidth) / 2 - Style.DefaultMargin, (this.Height - BoxHeight) / 2 - Style.DefaultMargin,
                BoxWidth + (Style.DefaultMargin * 2), BoxHeight);

            // Both buttons are 1.5 bar heights tall. The colour button starts one bar height and
            // two margins below the frame top, and the image button starts two bar heights and
            // four margins below it.
            this.MyPageColor.Bounds = new Rectangle(
                (this.Width - BoxWidth) / 2, base.InnerBounds.Top + (Style.DefaultMargin*2) + (Style.DefaultBarHeight),
                BoxWidth, (int)(Style.DefaultBarHeight * 1.5));

            this.MyPageImage.Bounds = new Rectangle(
                (this.Width - BoxWidth) / 2, base.InnerBounds.Top + (Style.DefaultMargin * 4) + (Style.DefaultBarHeight * 2),
                BoxWidth, (int)(Style.DefaultBarHeight * 1.5));

            base.OnResize(e);
        }
    }
}
