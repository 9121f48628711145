/*
 * A ComboBox that draws its own rows. An ImageComboItem shows an optional image and its text in
 * its own colour, and any other item shows ToString. All text is offset by
 * ImageList.ImageSize.Width, so it lines up whether or not a row has an image.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;

namespace System.Windows.Forms
{
    public class ImageCombo : ComboBox
    {
        private ImageList imgs = new ImageList();

        public ImageCombo()
        {//creating a new imageCombo
            // OwnerDrawFixed makes OnDrawItem run for every row and for the edit area.
            this.DrawMode=System.Windows.Forms.DrawMode.OwnerDrawFixed;
        }

        public ImageList ImageList
        {//set the list of images here
            get{return imgs;}
            set{imgs=value;}
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();
            // Index -1 means no item is being drawn (the edit area), so the control's Text is
            // drawn instead.
            if(e.Index<0)
            {
                using(SolidBrush brush=new SolidBrush(e.ForeColor))
                    e.Graphics.DrawString(this.Text,e.Font,brush,e.Bounds.Left+imgs.ImageSize.Width,e.Bounds.Top);
            }
            else if(this.Items[e.Index].GetType()==typeof(ImageComboItem))
            {
                try{
                    ImageComboItem item=(ImageComboItem)this.Items[e.Index];
                    Color clr;
                    // A Transparent ForeColor means no colour was chosen, so the combo's current
                    // foreground is used.
                    if (item.ForeColor != Color.FromKnownColor(KnownColor.Transparent))
                    {
                        clr = item.ForeColor;
                    }
                    else
                    { 
                        clr = e.ForeColor;
                    }
                    // Item text always uses Arial 9, not the control's Font.
                    Font f = new Font("Arial", 9f);
                    SolidBrush brush = new SolidBrush(clr);

                    if (item.ImageIndex != -1)
                    {
                        // The image is stretched to a fixed 18x12, while the text offset still
                        // follows ImageSize.Width.
                        e.Graphics.DrawImage(imgs.Images[item.ImageIndex], e.Bounds.Left, e.Bounds.Top+1,18,12);
                        e.Graphics.DrawString(item.Text,f,brush, e.Bounds.Left+imgs.ImageSize.Width, e.Bounds.Top);
                    }
                    else
                    {
                        e.Graphics.DrawString(item.Text,f,brush, e.Bounds.Left+imgs.ImageSize.Width,e.Bounds.Top);
                    }
                    brush.Dispose();
                    f.Dispose();
                    
                }catch(Exception)
                {
                    //在空列表时会出错
                }
            }
            else
            {
                // The exact-type check above sends subclasses of ImageComboItem here, so they are
                // drawn with ToString and no image.
                using(SolidBrush brush=new SolidBrush(e.ForeColor))
                    e.Graphics.DrawString(this.Items[e.Index].ToString(),e.Font,brush, e.Bounds.Left+imgs.ImageSize.Width,e.Bounds.Top);
            }

            base.OnDrawItem (e);
        }
    }
}
