/*
 * Property-grid editor that paints a BooleanType value as a small picture: the green resource
 * bitmap for Yes, the red one for any other BooleanType value. Values of other types get the base
 * painting.
 */
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;

namespace ServiceApplication.Types;

public class BooleanEditor : UITypeEditor
{
    public override bool GetPaintValueSupported(ITypeDescriptorContext context)
    {
        return true;
    }

    public override void PaintValue(PaintValueEventArgs e)
    {

        if (e.Value is BooleanType)
        {
            BooleanType value = (BooleanType)e.Value;

            Bitmap bmp;

            if (value == BooleanType.Yes)
            {
                bmp = Properties.Resources.led_green;
                // The parameterless MakeTransparent takes the bitmap's lower-left pixel colour as
                // the transparent colour. The picture is then stretched to fill e.Bounds.
                bmp.MakeTransparent();
                e.Graphics.DrawImage(bmp, e.Bounds);

            }
            else
            {
                bmp = Properties.Resources.led_red;
                bmp.MakeTransparent();
                e.Graphics.DrawImage(bmp, e.Bounds);
            }
        }
        else
        {
            base.PaintValue(e);
        }
    }
}
