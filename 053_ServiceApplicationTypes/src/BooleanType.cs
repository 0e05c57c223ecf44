/*
 * Two-valued setting with Yes stored as 1 and No as 0, edited through BooleanEditor and converted
 * to text by EnumTypeConverter using resource-keyed descriptions.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using ServiceApplication.Core;
using ServiceApplication.Types.Properties;

namespace ServiceApplication.Types
{
    [Editor(typeof(BooleanEditor), typeof(UITypeEditor))]
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum BooleanType
    {
        [LocalDescription(typeof(Resources), "BooleanTypeYes")]
        Yes = 1,

        [LocalDescription(typeof(Resources), "BooleanTypeNo")]
        No = 0
    }
}
