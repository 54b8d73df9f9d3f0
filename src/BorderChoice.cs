/*
 * Paints a grid of border-style previews, one for each PhotoStyles value except the two without a
 * border, and labels each with its name split into words. On mouse-up it walks the same layout
 * again to find which box was hit, then raises OnComplete with that style value as the argument.
 * The geometry and the skip list are written twice, in OnPaint and in OnMouseUp. Both copies have
 * to match, or clicks land on the wrong style.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.TouchGUI;
using Teltevex.Photo.Library;

namespace Teltevex.PhotosLive
{
    class BorderChoice : RenderContainer
    {
        public event SimpleEventHandler OnComplete;

        public BorderChoice()
        {
            Text = Language.Get("EditBorder");
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // At most 32 styles fit, and further ones are placed outside the grid.
            int ColumnCount = 8;
            int RowCount = 4;

            Rectangle WorkArea = new Rectangle(Style.DefaultMargin, Style.DefaultMargin * 2 + Style.DefaultBarHeight, Width - Style.DefaultMargin * 2, Height - Style.DefaultMargin * 3 - Style.DefaultBarHeight);

            // Adding one margin before dividing leaves no trailing margin after the last column.
            // For example, Width 820, DefaultMargin 10 and DefaultBarHeight 40 give a work area
            // 800 wide, FieldWidth (800 + 10) / 8 = 101 and boxes 91 wide. Height 600 gives a work
            // area 530 high, FieldHeight 135 and boxes 105 high.
            int FieldWidth = (WorkArea.Width + Style.DefaultMargin) / ColumnCount;
            int FieldHeight = (WorkArea.Height + Style.DefaultMargin) / RowCount;

            int MyColumn = 0;
            int MyRow = 0;

            foreach (PhotoStyles MyStyle in Enum.GetValues(typeof(PhotoStyles)))
            {

                if (MyStyle != PhotoStyles.NoBorderAndPadding && MyStyle != PhotoStyles.MediumPaddingWithNoBorder)
                {
                    // The height keeps three margins free below each box, and the name label is
                    // drawn into the first two of them.
                    Rectangle BoxArea = new Rectangle(
                        WorkArea.Left + FieldWidth * MyColumn,
                        WorkArea.Top + FieldHeight * MyRow,
                        FieldWidth - Style.DefaultMargin,
                        FieldHeight - Style.DefaultMargin * 3);

                    Art.DrawTextInMiddle(e.Graphics, AddSpaces(MyStyle.ToString()), Style.DefaultMargin, Style.TextBrush, new Rectangle(BoxArea.Left, BoxArea.Bottom, BoxArea.Width, Style.DefaultMargin + Style.DefaultMargin));
                    PrintAlbum.RenderPhotoStyle(e.Graphics, MyStyle, null, BoxArea, Style.DefaultMargin / 2, 100, false);

                    MyColumn++;
                    if (MyColumn >= ColumnCount)
                    {
                        MyColumn = 0;
                        MyRow++;
                    }
                }
            }
        }

        /// <summary>
        /// Inserts a space before every upper-case letter after the first, so MediumPadding becomes
        /// Medium Padding and a run of capitals is split letter by letter. W needs at least one
        /// character, since W[0] is read unconditionally.
        /// </summary>
        string AddSpaces(string W)
        {
            string New = W[0].ToString();

            for (int I = 1; I < W.Length; I++)
            {
                if (char.IsUpper(W[I]))
                {
                    New += " ";
                }
                New += W[I];
            }

            return New;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            int ColumnCount = 8;
            int RowCount = 4;

            Rectangle WorkArea = new Rectangle(Style.DefaultMargin, Style.DefaultMargin * 2 + Style.DefaultBarHeight, Width - Style.DefaultMargin * 2, Height - Style.DefaultMargin * 3 - Style.DefaultBarHeight);

            int FieldWidth = (WorkArea.Width + Style.DefaultMargin) / ColumnCount;
            int FieldHeight = (WorkArea.Height + Style.DefaultMargin) / RowCount;

            int MyColumn = 0;
            int MyRow = 0;

            foreach (PhotoStyles MyStyle in Enum.GetValues(typeof(PhotoStyles)))
            {

                if (MyStyle != PhotoStyles.NoBorderAndPadding && MyStyle != PhotoStyles.MediumPaddingWithNoBorder)
                {
                    Rectangle BoxArea = new Rectangle(
                        WorkArea.Left + FieldWidth * MyColumn,
                        WorkArea.Top + FieldHeight * MyRow,
                        FieldWidth - Style.DefaultMargin,
                        FieldHeight - Style.DefaultMargin * 3);

                    // Boxes don't overlap, and the gaps and labels belong to no box, so a click
                    // there matches nothing. When OnComplete has no subscribers, the walk just
                    // continues and nothing happens.
                    if (BoxArea.Contains(e.X, e.Y))
                    {
                        if (OnComplete != null)
                        {
                            OnComplete(MyStyle);
                            return;
                        }
                    }

                    MyColumn++;
                    if (MyColumn >= ColumnCount)
                    {
                        MyColumn = 0;
                        MyRow++;
                    }
                }
            }
        }
    }
}
