/*
 * Shows the order summary a customer confirms before printing an album: the album, cover, size,
 * copies and PDF option, a price panel with the total, and agreement text carrying the order id.
 * Refresh(Album, Layout, Cover, ...) stores the order. OnPaint rebuilds all the text on every
 * paint from those fields, from the current PrinterSettings and from Images.Copies. Pressing
 * Continue raises OnComplete.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.TouchGUI;
using Teltevex.Photo.Library;
using Button = Teltevex.Client.TouchGUI.Button;

namespace Teltevex.PhotosLive
{
    class PrintAlbumAgreement : RenderContainer
    {
        public event SimpleEventHandler OnComplete;

        Button Continue = new Button();

        Layout MyLayout = null;
        Album MyAlbum = null;
        Cover MyCover = null;

        bool MyHasPromotion = false;
        bool MyHasSavePDF = false;

        string MyOrderId = null;

        // What the last paint showed: the order lines and the total.
        StringBuilder MyOrderLines;
        string PriceLine = null;

        public PrintAlbumAgreement()
        {
            Text = Language.Get("PrintAgreementTitle");

            AddRenderControl(Continue);

            Continue.Symbol = Symbols.OK;
            Continue.Offset = 30; 
            Continue.ButtonAlignment = ButtonAlignments.Right;
            Continue.Text = Language.Get("PrintAgreementComplete");
            Continue.Highlight = true;
            Continue.OnClick += new SimpleEventHandler(Continue_OnClick);
        }

        /// <summary>
        /// Drops the album and layout. OnPaint reads both, so the six-argument Refresh has to store
        /// a new order before the next paint.
        /// </summary>
        public override void Refresh()
        {
            MyLayout = null;
            MyAlbum = null;

            base.Refresh();
        }

        public void Refresh(Album NewAlbum, Layout NewLayout, Cover NewCover, bool HasPromotion, bool HasSavePDF, string OrderId)
        {
            MyOrderId = OrderId;

            MyAlbum = NewAlbum;
            MyLayout = NewLayout;
            MyCover = NewCover;
            MyHasPromotion = HasPromotion;
            MyHasSavePDF = HasSavePDF;
        }

        void Continue_OnClick(object Sender)
        {
            if (OnComplete != null)
                OnComplete(this);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            InnerBounds = new Rectangle(Style.DefaultBarHeight, Style.DefaultBarHeight, Width - Style.DefaultBarHeight * 2, Height - Style.DefaultBarHeight * 2);

            // Makes a square button 2.5 bar heights wide, centred horizontally, with its bottom
            // one margin and one bar height above the control's bottom edge.
            int ButtonSize = (int)(Style.DefaultBarHeight * 2.5f);

            Continue.Bounds = new Rectangle((Width - ButtonSize) / 2, Height - Style.DefaultMargin - Style.DefaultBarHeight - ButtonSize, ButtonSize, ButtonSize);

            base.OnResize(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            MyOrderLines = new StringBuilder();

            // Album price with the currency symbol. It is used in the album line below and later
            // replaced by the total.
            PriceLine = PrinterSettings.CurrencySymbol + Tools.ToMoney(MyAlbum.Price);

            // A positive price is per copy. A negative one means the price is not yet known and
            // shows Pending. Zero shows the zero amount without Each.
            if (MyAlbum.Price > 0)
                MyOrderLines.Append(MyAlbum.Name + " (" + MyLayout.ThemeName + ") " + PriceLine + " " + Language.Get("Each") + "\r\n");
            else if (MyAlbum.Price < 0)
                MyOrderLines.Append(MyAlbum.Name + " (" + MyLayout.ThemeName + ") " + Language.Get("Pending") + "\r\n");
            else
                MyOrderLines.Append(MyAlbum.Name + " (" + MyLayout.ThemeName + ") " + PriceLine + "\r\n");

            if (MyCover != null)
            {
                MyOrderLines.Append(MyCover.Group + " (" + MyCover.Name + ") ");
                // A negative cover price means the price has to be asked for; each branch ends the
                // line, so the size text starts a line of its own.
                if (MyCover.Price < 0)
                {
                    MyOrderLines.Append(Language.Get("SeeManager") + "\r\n");
                }
                else if (MyCover.Price == 0)
                {
                    MyOrderLines.Append(Language.Get("Free") + "\r\n");
                }
                else
                {
                    MyOrderLines.Append(" " + PrinterSettings.CurrencySymbol + Tools.ToMoney(MyCover.Price) + " " + Language.Get("Each") + "\r\n");
                }
            }

            // Width and height of the layout in centimetres, followed by the localized short
            // width-by-height legend.
            MyOrderLines.Append(MyLayout.Width + " " + Language.Get("X") + " " + MyLayout.Height + " " + Language.Get("CM") + " (" + Language.Get("ShortWidth") + Language.Get("X") + Language.Get("ShortHeight") + ")\r\n");

            int Copies = Images.Copies;

            // Copies come from Images.Copies at paint time, not from the stored order.
            if (Copies > 1)
                MyOrderLines.Append(Language.Get("TotalCopies", Copies) + "\r\n");

            if (MyHasSavePDF)
                MyOrderLines.Append(Language.Get("AlbumSavePDF") + " " + PrinterSettings.CurrencySymbol + Tools.ToMoney(PrinterSettings.SaveAlbumPDFPrice) + "\r\n");

            // Summary panel three bar heights tall. Its text box is narrowed by four bar heights
            // to leave room for the price column on the right.
            Rectangle Top = new Rectangle(
                Style.DefaultBarHeight + Style.DefaultMargin,
                Style.DefaultBarHeight + (int)(Style.DefaultMargin * 1.5f) + Style.DefaultBarHeight,
                Width - Style.DefaultMargin * 2 - Style.DefaultBarHeight * 2,
                Style.DefaultBarHeight * 3);

            Art.FillRoundRectangle(e.Graphics, Style.MenuBrush, Top, 0.2F);

            // Trim removes the trailing line break, so the text box gets no empty last line.
            Art.DrawTextInBox(e.Graphics, MyOrderLines.ToString().Trim(), Style.DefaultBarHeight * 0.6F, Style.TextBrush, new Rectangle(
                Top.Left + Style.DefaultMargin, 
                Top.Top + Style.DefaultMargin,
                Top.Width - Style.DefaultMargin * 2 - Style.DefaultBarHeight * 4,
                Top.Height - Style.DefaultMargin * 2));

            Rectangle PriceRect = new Rectangle(
                Top.Right - Style.DefaultBarHeight * 4 - Style.DefaultMargin,
                Top.Top + Style.DefaultMargin,
                Style.DefaultBarHeight * 4,
                Top.Height - Style.DefaultMargin - Style.DefaultMargin);

            Top = PriceRect;

            double Sum = MyAlbum.Price;
            // The cover is added only when it has a price and the album price is known. Album 25
            // and cover 10 give 35, while album -1 and cover 10 stay -1, which shows as pending.
            if (MyCover != null && MyCover.Price > 0 && Sum >= 0)
                Sum += MyCover.Price;

            // With a promotion, the top third shows the undiscounted total for all copies with the
            // discount percentage, and the final price moves into the lower two thirds.
            if (MyHasPromotion && Sum > 0)
            {
                Rectangle Promotion = new Rectangle(PriceRect.Left, PriceRect.Top, PriceRect.Width, PriceRect.Height / 3 - Style.DefaultMargin / 4);

                Art.FillRoundRectangle(e.Graphics, Style.MenuBrush, Promotion, 0.2F);
                Art.DrawTextInCenter(e.Graphics, PrinterSettings.CurrencySymbol + Tools.ToMoney(Sum * Copies) + " (-" + PrinterSettings.PromotionPercent + "%)", Promotion.Height * 0.75F, Style.TextBrush, Promotion);

                Top = new Rectangle(PriceRect.Left, PriceRect.Top + PriceRect.Height / 3 + Style.DefaultMargin / 4, PriceRect.Width, (PriceRect.Height * 2 / 3) - Style.DefaultMargin / 4);
            }

            Art.FillRoundRectangle(e.Graphics, Style.GetForeBrush(Top.Left, Top.Top, Top.Width, Top.Height), Top, 0.2F);

            // A total is shown when there is a positive item sum, or free items and a chargeable
            // PDF; otherwise the panel reads pending or free.
            if (Sum > 0 || (Sum == 0 && MyHasSavePDF && PrinterSettings.SaveAlbumPDFPrice > 0))
            {
                // The PDF price is charged once, not per copy.
                double SumPDF = 0;
                if (MyHasSavePDF)
                    SumPDF = PrinterSettings.SaveAlbumPDFPrice;

                if (MyHasPromotion && Sum > 0)
                {
                    // The discount covers the PDF as well. Sum 35, 2 copies, PDF 5 and 10 percent
                    // give (5 + 70) × 0.9 = 67.5, and without a promotion the total is 75. With
                    // Sum 0 this branch is skipped and the PDF is charged in full.
                    PriceLine = PrinterSettings.CurrencySymbol + Tools.ToMoney((SumPDF + Sum * Copies) * ((100 - PrinterSettings.PromotionPercent) / 100F));
                }
                else
                {
                    PriceLine = PrinterSettings.CurrencySymbol + Tools.ToMoney(SumPDF + Sum * Copies);
                }
            }
            else
            {
                // A negative sum reads Pending even when a PDF is chosen. A zero sum with no
                // chargeable PDF reads Free.
                if (Sum < 0)
                {
                    PriceLine = Language.Get("Pending");

                }
                else
                {
                    PriceLine = Language.Get("Free");
                }
            }

             Art.DrawTextInCenter(e.Graphics, PriceLine, Top.Height * 0.75F, Style.SymbolBrush, Top);

            string Agreement = Language.Get("PrintAgreement3", MyOrderId);

            // The agreement text starts half a bar height below the summary panel and ends 5 bar
            // heights minus 1.5 margins above the control's bottom edge.
            Rectangle AgreementRect = new Rectangle(
                Style.DefaultBarHeight + Style.DefaultMargin + Style.DefaultMargin,
                Style.DefaultBarHeight + (int)(Style.DefaultMargin * 1.5f) + (int)(Style.DefaultBarHeight * 4.5f),
                Width - Style.DefaultMargin * 4 - Style.DefaultBarHeight * 2,
                Height - (int)(Style.DefaultBarHeight * 10.5f));

            Art.DrawTextInCenter(e.Graphics, Agreement, Style.DefaultBarHeight * 0.5F, Style.TextBrush, AgreementRect);

        }


    }
}
