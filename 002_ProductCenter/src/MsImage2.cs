/*
 * Wraps one ListViewImage in a transparent list item. The element shows an image and can overlay a
 * loading spinner. The element is resized to follow the item. Each property forwards to the
 * element and then repaints with Invalidate and Update.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class MsImage2 : ListViewItem
    {
        private ListViewImage elementImage;
        public MsImage2()
        {
            // The transparent background lets the surface behind show around the image.
            this.BackColor = Color.Transparent;

            this.elementImage = new ListViewImage();
            this.elementImage.Location = new Point(0, 0);
            // The element starts at the item's current size. OnSizeChanged keeps it matched
            // afterwards.
            this.elementImage.Size = this.Size;
            // The item starts with no image and the spinner off. The remaining values set the
            // spinner's look for when ShowLoading is turned on.
            this.elementImage.Image = null;
            this.elementImage.SpokeColor = ColorTranslator.FromHtml("#04AEDA");
            this.elementImage.SpokeCount = 8;
            this.elementImage.SpokeWidth = 2;
            this.elementImage.InnerRadius = 4;
            this.elementImage.OuterRadius = 7;
            this.elementImage.LoadingInteraval = 100;
            this.elementImage.RenderLoading = false;
            this.AddElement(this.elementImage);
        }

        protected override void OnSizeChanged(System.EventArgs e)
        {
            // The element is resized before the base handler runs, so handlers of the event see
            // the element already matching.
            this.elementImage.Size = this.Size;

            base.OnSizeChanged(e);

            this.Invalidate();
            this.Update();
        }

        public Image Image
        {
            get { return elementImage.Image; }
            set
            {
                // The item is repainted at once so that the new image shows without waiting.
                this.elementImage.Image = value;

                this.Invalidate();
                this.Update();
            }
        }

        public Color LoadingSpokeColor
        {
            get { return elementImage.SpokeColor; }
            set
            {
                this.elementImage.SpokeColor = value;

                this.Invalidate();
                this.Update();
            }
        }


        public int LoadingSpokeCount
        {
            get { return elementImage.SpokeCount; }
            set
            {
                this.elementImage.SpokeCount = value;

                this.Invalidate();
                this.Update();
            }
        }

        public int LoadingSpokeWidth
        {
            get { return elementImage.SpokeWidth; }
            set
            {
                this.elementImage.SpokeWidth = value;

                this.Invalidate();
                this.Update();
            }
        }

        public int LoadingInnerRadius
        {
            get { return elementImage.InnerRadius; }
            set
            {
                this.elementImage.InnerRadius = value;

                this.Invalidate();
                this.Update();
            }
        }

        public int LoadingOuterRadius
        {
            get { return elementImage.OuterRadius; }
            set
            {
                this.elementImage.OuterRadius = value;

                this.Invalidate();
                this.Update();
            }
        }

        /// <summary>
        /// This forwards to the element property of the same name.
        /// </summary>
        public int LoadingInteraval
        {
            get { return elementImage.LoadingInteraval; }
            set
            {
                this.elementImage.LoadingInteraval = value;

                this.Invalidate();
                this.Update();
            }
        }

        /// <summary>
        /// Turns the element's loading spinner on or off.
        /// </summary>
        public bool ShowLoading
        {
            get { return elementImage.RenderLoading; }
            set
            {
                this.elementImage.RenderLoading = value;

                this.Invalidate();
                this.Update();
            }
        }
    }
}
