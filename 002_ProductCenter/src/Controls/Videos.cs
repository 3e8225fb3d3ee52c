/*
 * Hosts one RelatedPartListView that fills the control, set up for the Videos section from a
 * packed constructor argument.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class Videos : UserControl
    {
        string productName;
        ProductVideosPart part;
        FileDataCache dataCache;
        Dictionary<string, Control> itemControlDict;

        RelatedPartListView slvContent;

        /// <summary>
        /// arg must be an object array with at least four items: the ProductVideosPart, the product
        /// name (a null entry throws on ToString), a FileDataCache and a control dictionary. Fields
        /// are unpacked before InitializeComponent because it reads them.
        /// </summary>
        public Videos(object arg)
        {
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.CacheText, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.Opaque, false);
            this.BackColor = Color.Transparent;

            object[] args = arg as object[];
            part = args[0] as ProductVideosPart;
            productName = args[1].ToString();
            dataCache = args[2] as FileDataCache;
            itemControlDict = args[3] as Dictionary<string, Control>;

            InitializeComponent();
        }

        /// <summary>
        /// When disposing, each child control is disposed before the base cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (var child in this.Controls)
                {
                    (child as Control).Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The list view takes the first sub-part as its RelatedPart; because the cast uses as, a
        /// sub-part of another type becomes null.
        /// </summary>
        private void InitializeComponent()
        {
            slvContent = new RelatedPartListView(productName, "Videos", dataCache, itemControlDict);
            slvContent.Name = "slvContent";
            slvContent.RelatedPart = part.SubParts[0] as ProductRelatedListSubPart;
            slvContent.TabIndex = 0;
            slvContent.Dock = DockStyle.Fill;
            Controls.Add(slvContent);
        }
    }
}
