using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using ServiceApplication.Types.Properties;

namespace ServiceApplication.Types;

/// <summary>
/// Класс редактора выбора блока XML-данных
/// </summary>
public class XmlDataBlockSelectorTypeEditor : UITypeEditor
{

    /// <summary>
    /// Редактирование объекта типа XmlDataBlock
    /// </summary>
    /// <param name="context"></param>
    /// <param name="provider"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
        // Both a dropdown service and an XmlDataBlock value are required; otherwise nothing is
        // edited.
        if (provider.GetService(typeof(IWindowsFormsEditorService)) is IWindowsFormsEditorService service && value is XmlDataBlock)
        {
            XmlDataBlock xdb = value as XmlDataBlock;
            using (ControlXmlDataBlockSelector sel = new ControlXmlDataBlockSelector(xdb, service))
            {
                service.DropDownControl(sel);
                if (sel.Success)
                {
                    // Only the selected id is copied onto the existing block, which then reloads
                    // its data. Its identity is kept, so references held by others stay valid.
                    xdb.Id = sel.XmlDataBlock.Id;
                    xdb.LoadData();
                }
            }
        }

        // The mutated original value is returned, not the selector's block.
        return base.EditValue(context, provider, value);
    }

    /// <summary>
    /// Получает стиль редактирования, используемого методом EditValue(ITypeDescriptorContext, IServiceProvider, Object).
    /// </summary>
    /// <param name="context"></param>
    /// <returns></returns>
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
        if (context != null)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        return base.GetEditStyle(context);
    }

    /// <summary>
    /// Для редактирования по шаблону в выпадающем списке окно изменяемо по размеру.
    /// </summary>
    public override bool IsDropDownResizable
    {
        get
        {
            return true;
        }
    }
}
