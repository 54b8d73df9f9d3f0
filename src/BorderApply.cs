/*
 * Shows a two-button prompt asking whether a border is applied to every photo or to only one. Each
 * button's click handler records the choice in MyBorderAll and then raises OnSelect, so a
 * subscriber reads BorderAll from inside its handler. Before any click, BorderAll reads true.
 * OnResize centres a panel and stacks the two buttons inside it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.TouchGUI;
using Teltevex.Photo.Library;
using Button = Teltevex.Client.TouchGUI.Button;

namespace Teltevex.PhotosLive
{
    class BorderApply : RenderContainer
    {
        public event SimpleEventHandler OnSelect;
        Button MyApplyAll = new Button();
        Button MyApplyOne = new Button();

        bool MyBorderAll = true;

        public BorderApply()
        {
            Text = Language.Get("EditBorder");

            AddRenderControl(MyApplyAll);
            AddRenderControl(MyApplyOne);

            MyApplyAll.Text = Language.Get("AlbumBorderApplyAll");
            MyApplyOne.Text = Language.Get("AlbumBorderApply");

            MyApplyAll.OnClick += new SimpleEventHandler(MyApplyAll_OnClick);
            MyApplyOne.OnClick += new SimpleEventHandler(MyApplyOne_OnClick);
        }

        void MyApplyOne_OnClick(object Sender)
        {
            // The flag is set before the event is raised, so the subscriber sees this choice and
            // not the previous one.
            MyBorderAll = false;
            if (OnSelect != null)
                OnSelect(this);
        }

        void MyApplyAll_OnClick(object Sender)
        {
            MyBorderAll = true;
            if (OnSelect != null)
                OnSelect(this);
        }

        public bool BorderAll
        {
            get
            {
                return MyBorderAll;
            }
        }

        protected override void OnResize(EventArgs e)
        {          
            // With a 900-wide control, DefaultMargin 10 and DefaultBarHeight 40, the buttons are
            // 300 wide and the panel is 320 wide by 200 high, starting at x 290. The two 60-high
            // buttons sit 60 and 120 below the panel top.
            int Width = this.Width / 3;

            int Height = Style.DefaultMargin * 4 + Style.DefaultBarHeight * 4;

            InnerBounds = new Rectangle((this.Width - Width) / 2 - Style.DefaultMargin, (this.Height - Height) / 2 - Style.DefaultMargin, Width + Style.DefaultMargin * 2, Height);

            MyApplyAll.Bounds = new Rectangle((this.Width - Width) / 2, InnerBounds.Top + Style.DefaultMargin * 2 + Style.DefaultBarHeight, Width, (int)(Style.DefaultBarHeight * 1.5f));
            MyApplyOne.Bounds = new Rectangle((this.Width - Width) / 2, InnerBounds.Top + Style.DefaultMargin * 4 + Style.DefaultBarHeight * 2, Width, (int)(Style.DefaultBarHeight * 1.5f));

            base.OnResize(e);
        }

    }
}
