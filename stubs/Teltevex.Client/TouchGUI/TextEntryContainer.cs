// Stand-in for the kiosk framework's text entry screen: a title, a text box, a help line and Continue.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Teltevex.Client.TouchGUI
{
	public class TextEntryContainer : RenderContainer
	{
		public event SimpleEventHandler OnComplete;

		/// <summary>
		/// A required entry refuses an empty or blank value with a hint.
		/// </summary>
		public bool Required;

		TextBox MyBox = new TextBox();
		HelpText MyHelp = new HelpText();
		Button MyContinue = new Button(Language.Get("Continue"), GUI.Symbols.OK, true);
		string MyHelpText = "";

		public TextEntryContainer()
		{
			MyBox.KeyDown += new KeyEventHandler(MyBox_KeyDown);
			Controls.Add(MyBox);
			MyContinue.OnClick += new SimpleEventHandler(MyContinue_OnClick);
			AddRenderControl(MyHelp);
			AddRenderControl(MyContinue);
		}

		public string Help
		{
			get { return MyHelpText; }
			set { MyHelpText = value; MyHelp.Text = value; }
		}

		public string Value
		{
			get { return MyBox.Text; }
			set { MyBox.Text = value; }
		}

		void MyBox_KeyDown(object Sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				e.SuppressKeyPress = true;
				MyContinue_OnClick(this);
			}
		}

		void MyContinue_OnClick(object Sender)
		{
			if (Required && Value.Trim().Length == 0)
			{
				MyHelp.Text = Language.Get("RequiredHelp");
				return;
			}
			MyHelp.Text = MyHelpText;
			if (OnComplete != null) OnComplete(this);
		}

		/// <summary>
		/// Showing the screen puts the typing point at the end of the text, so keys land there.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Visible)
			{
				MyHelp.Text = MyHelpText;
				MyBox.Focus();
				MyBox.SelectionStart = MyBox.Text.Length;
			}
		}

		/// <summary>
		/// The screen hands its focus on to the text box, where the keys belong.
		/// </summary>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			MyBox.Focus();
		}

		protected override void OnResize(EventArgs e)
		{
			int M = Style.DefaultMargin;
			int Bar = Style.DefaultBarHeight;
			int ButtonSize = Math.Min((int)(Bar * 2.5), Math.Max(Height - Bar * 3 - M * 4, Bar));
			MyBox.Font = Style.GetFont(Bar * 0.7f);
			MyBox.Bounds = new Rectangle(Width / 6, Bar + M * 2, Width * 2 / 3, Bar);
			MyHelp.Bounds = new Rectangle(Width / 6, Bar * 2 + M * 3, Width * 2 / 3 - ButtonSize - M, Math.Max(Height - Bar * 2 - M * 4, 1));
			MyContinue.Bounds = new Rectangle(Width * 5 / 6 - ButtonSize, Bar * 2 + M * 3, ButtonSize, ButtonSize);
			base.OnResize(e);
		}
	}
}
