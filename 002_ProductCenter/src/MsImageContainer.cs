/*
 * Control that paints its background color and then its image, stretched to fill the client area,
 * on the canvas supplied by the base control.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DalreNia.MapSuite.ProductCenter
{
    internal class MsImageContainer :MsBaseControl
    {
        private Image drawingImage;

        public Image DrawingImage
        {
            get { return drawingImage; }
            set { drawingImage = value; }
        }


        public MsImageContainer()
        {
            drawingImage = null;
        }
    
        
        protected override void OnDrawCanvas(Graphics g)
        {
            // A zero or negative size skips all drawing, including the base class drawing.
            if (this.Size.Width <= 0 || this.Size.Height <= 0)
                return;

            Brush backGround = new SolidBrush(BackColor);
            g.PixelOffsetMode = PixelOffsetMode.Half;

            g.FillRectangle(backGround, ClientRectangle);
           
            // With no image set, only the background is filled.
            if (drawingImage != null)
            {
                g.DrawImage(drawingImage, ClientRectangle);
            }

            backGround.Dispose();
            base.OnDrawCanvas(g);
        }

    }
}
