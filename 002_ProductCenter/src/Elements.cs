/*
 * Static factory methods that build the WinForms controls these views use, each with a fixed font,
 * colour and size. Each factory returns a new control that has not been added to any container, so
 * the caller positions it and adds it to its own Controls. The four views in this document use
 * these factories in their layout code.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal static class Elements
    {
        #region Properties
        /// <summary>
        /// Public static fields, so every class that reads them sees the same value, and any writer
        /// changes it for all readers.
        /// </summary>
        public static float VerticalPadding = 10;
        public static float HorizentalPadding = 10;
        #endregion

        #region Public Methodes

        /// <summary>
        /// Builds a flat button 29 pixels high with a blue fill and a darker blue on hover and
        /// press. Its border width is 0, so the gray border colour is set but not drawn.
        /// </summary>
        public static MsButton CreateLicenseActionButton(string text,  int targetWidth, Point location)
        {
            var button = new MsButton();
            // AutoSize is turned on here and off again after Size is assigned, so the finished
            // button keeps exactly targetWidth by 29 and does not grow to fit its text.
            button.AutoSize = true;
            button.Cursor = Cursors.Hand;
            button.BackColor = ColorTranslator.FromHtml("#00a5cd");
            button.FlatAppearance.BorderSize = 0;
            button.FlatAppearance.BorderColor = Color.Gray;
            button.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml("#028FCC"); ;
            button.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml("#028FCC"); ;
            button.FlatStyle = FlatStyle.Flat;
            button.Font = Fonts.Font95Bold;
            button.ForeColor = Color.White;
            button.Location = location;
            button.Size = new Size(targetWidth, 29);
            button.AutoSize = false;
            button.Text = text;
            button.UseVisualStyleBackColor = false;
            return button;
        }

        public static Label CreateNormalLabel(string text, Point location)
        {
            // With AutoSize on, this label sizes itself from its text and Font95, and only the
            // location comes from the caller.
            return new Label { Text = text, Font = Fonts.Font95, ForeColor = ColorTranslator.FromHtml("#58595B"), Location = location, AutoSize = true };
        }

        public static Label CreateMainTitleLabel(string text, Point location)
        {
            return new Label { Text = text, Font = Fonts.Font135, ForeColor = ColorTranslator.FromHtml("#333333"), Location = location, AutoSize = true };
        }

        public static Label CreateHelpTitleLabel(string text, Point location)
        {
            return new Label { Text = text, Font = Fonts.Font95Bold, ForeColor = ColorTranslator.FromHtml("#333333"), Location = location, AutoSize = true };
        }

        public static Label CreateErrorLabel(string text, Point location)
        {
            return new Label { Text = text, Font = Fonts.Font8Italic, ForeColor = ColorTranslator.FromHtml("#333333"), Location = location, AutoSize = true };
        }

        public static MsLinkLabel CreatMoreLinkLabel(string text, string herf, Point location)
        {
            return new MsLinkLabel { Text = text, Herf = herf, Font = Fonts.Font9, ForeColor = ColorTranslator.FromHtml("#577DC2"), LinkColor = ColorTranslator.FromHtml("#577DC2"), Location = location, AutoSize = true };
        }

        public static MsLinkLabel CreateBoldLinkLabel(string text, string herf, Point location)
        {
            // AutoSize is not set here, unlike the "more" link above.
            // ServerLicenseDownloadSubPartView therefore measures the text itself and assigns
            // Width before adding the label.
            return new MsLinkLabel { Text = text, Herf = herf, Font = Fonts.Font95Bold, ForeColor = ColorTranslator.FromHtml("#577DC2"), LinkColor = ColorTranslator.FromHtml("#577DC2"), Location = location, LinkBehavior = LinkBehavior.HoverUnderline };
        }

        public static MsLinkLabel CreatNormalLinkLabel(string text, string herf, Point location)
        {
            return new MsLinkLabel { Text = text, Herf = herf, Font = Fonts.Font95, ForeColor = ColorTranslator.FromHtml("#577DC2"), LinkColor = ColorTranslator.FromHtml("#577DC2"), LinkBehavior = LinkBehavior.HoverUnderline, Location = location };
        }

        public static MsButton CreateHotlinkButton(string text, string herf, Point location)
        {
            // Only text, font, colours and border colour are set, so the button keeps the default
            // Button size. TopClickButtonSubPartView reads that width when it lays these buttons
            // out in rows.
            MsButton button = new MsButton { Herf = herf, Text = text, Font = Fonts.Font9, Location = location, BackColor = ColorTranslator.FromHtml("#AAAAAA"), ForeColor = Color.White };
            button.FlatAppearance.BorderColor = ColorTranslator.FromHtml("#666666");

            return button;
        }

        public static MsWrapLabel CreateWrapLabel(string text, int targetWidth, Point location, int textIndent = 0)
        {
            // ResetDrawnHeight runs after Width, Font, LineSpacing and TextIndent are all in
            // place, so it sees the final values. Callers that later change TextIndent or Width
            // call it again.
            var resultLable = new MsWrapLabel(text) { Font = Fonts.Font975, Width = targetWidth, LineSpacing = 5, ForeColor = ColorTranslator.FromHtml("#58595B"), Location = location, TextIndent = textIndent };
            resultLable.ResetDrawnHeight();
            return resultLable;
        }

        public static MsWrapLabel CreateWrapErrorLabel(string text, int targetWidth, Point location)
        {
            // Same construction as CreateWrapLabel, but with an italic font and no indent
            // parameter.
            MsWrapLabel resultLable = new MsWrapLabel(text) { Font = Fonts.Font85Italic, ForeColor = ColorTranslator.FromHtml("#333333"), LineSpacing = 5, Width = targetWidth, Location = location };
            resultLable.ResetDrawnHeight();
            return resultLable;
        }

        /// <summary>
        /// Same flat blue style as CreateLicenseActionButton, but 25 pixels high with Font9Bold and
        /// TabIndex 3.
        /// </summary>
        public static MsButton CreateDialogConfirmButton(string text, int targetWidth,Point location)
        {
            var button = new MsButton();
            button.AutoSize = true;
            button.Cursor = Cursors.Hand;
            button.BackColor = ColorTranslator.FromHtml("#00a5cd");
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
            button.FlatAppearance.BorderColor = Color.Gray;
            button.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml("#028FCC"); ;
            button.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml("#028FCC"); ;
            button.Font = Fonts.Font9Bold;
            button.ForeColor = Color.White;
            button.Location = location;
            button.Size = new Size(targetWidth, 25);
            button.AutoSize = false;
            button.Text = text;
            button.TabIndex = 3;
            button.UseVisualStyleBackColor = false;
            return button;
        }

        /// <summary>
        /// Gray variant of the dialog button: light gray fill, a teal colour on hover and press,
        /// and otherwise the same size, font and TabIndex as the confirm button.
        /// </summary>
        public static MsButton CreateDialogCancelButton(string text, int targetWidth,Point localion)
        {
            var button = new MsButton();
            button.AutoSize = true;
            button.Cursor = Cursors.Hand;
            button.BackColor = ColorTranslator.FromHtml("#C0C0C0");
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
            button.FlatAppearance.BorderColor = ColorTranslator.FromHtml("#D9D9D9");
            button.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml("#33C3C0"); ;
            button.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml("#33C3C0"); ;
            button.Font = Fonts.Font9Bold;
            button.ForeColor = Color.White;
            button.Location = localion;
            button.Size = new Size(targetWidth, 25);
            button.AutoSize = false;
            button.Text = text;
            button.TabIndex = 3;
            button.UseVisualStyleBackColor = false;
            return button;
        }

        /// <summary>
        /// Produces the same appearance as CreateDialogConfirmButton: blue fill, 25 pixels high,
        /// Font9Bold, TabIndex 3.
        /// </summary>
        public static MsButton CreateNormalButton(string text, int targetWidth, Point locaiotn)
        {
            var button = new MsButton();
            button.AutoSize = true;
            button.Cursor = Cursors.Hand;
            button.BackColor = ColorTranslator.FromHtml("#00a5cd");
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
            button.FlatAppearance.BorderColor = Color.Gray;
            button.FlatAppearance.MouseDownBackColor = ColorTranslator.FromHtml("#028FCC"); ;
            button.FlatAppearance.MouseOverBackColor = ColorTranslator.FromHtml("#028FCC"); ;
            button.Font = Fonts.Font9Bold;
            button.ForeColor = Color.White;
            button.Location = locaiotn;
            button.Size = new Size(targetWidth, 25);
            button.AutoSize = false;
            button.Text = text;
            button.TabIndex = 3;
            button.UseVisualStyleBackColor = false;
            return button;
        }

        public static MsTextBox CreateWatermarkTextBox(string text, string watermark, int targetWidth, Point location)
        {
            // When text is null or empty, the box starts out showing the watermark string as its
            // real Text. For example, ("", "Search", 200, p) yields Text "Search" and a size of
            // 200 by 25.
            return new MsTextBox { TextBox = { Text = string.IsNullOrEmpty(text) ? watermark : text }, EnableWatermark = true, Watermark = watermark, Location = location, Size = new Size(targetWidth, 25) };
        }

        #endregion
    }
}
