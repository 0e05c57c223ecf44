/*
 * Property-grid editor for Variable values. EditValue opens a modal FormLoadSeriesEditor and, on
 * OK, writes the dialog's load series XML and selected units into the Variable in place.
 * PaintValue draws an arrow chosen by the back attribute of the stored series' range element. With
 * one selected object, the options come from the property's VariableEditorOptionsAttribute. With
 * several, the options of all their properties are combined, and the result is written into each
 * object's Variable. EditValue finally returns the base editor's result.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ServiceApplication.Types.Classes;

namespace ServiceApplication.Types;

/// <summary>
/// Класс редактора выбора переменной для записи нагрузочной последовательности
/// </summary>
public class VariableEditor : UITypeEditor
{
    /// <summary>
    /// Редактирование объекта типа Variable или Variable[]
    /// </summary>
    /// <param name="context"></param>
    /// <param name="provider"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
        // Without a context, a provider or the editor service, nothing is edited and only the base
        // result is returned.
        if (context != null && provider != null)
        {
            IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            if (editorService != null)
            {

                #region redacting for one variable
                // One selected object: the edited Variable is the passed value itself, so the
                // dialog's results go straight into it.
                if (!(context.Instance is Array))
                {
                    Variable var = value as Variable;
                    if (var != null)
                    {
                        // If the property has no such attribute, the form keeps its own defaults
                        // for showing units, allowing reverse and the reverse check.
                        VariableEditorOptionsAttribute vas = (VariableEditorOptionsAttribute)context.PropertyDescriptor.Attributes[typeof(VariableEditorOptionsAttribute)];
                        using (FormLoadSeriesEditor form = new FormLoadSeriesEditor(var))
                        {
                            if (vas != null)
                            {
                                form.ShowUnits = vas.ShowUnits;
                                form.AllowReverse = vas.AllowReverse;
                                form.ReverseChecked = vas.ReverseDefault;
                            }

                            // Only OK writes back. Cancelling leaves XmlLoadSeries and UsedUnits
                            // unchanged.
                            if (editorService.ShowDialog(form) == DialogResult.OK)
                            {
                                var.XmlLoadSeries = form.LoadValues;
                                var.UsedUnits = form.SelectedUnits;
                            }
                        }
                    }
                }
                else
                {
                    #region editing of an array of variables
                    // Several selected objects arrive as an array. If it is not an object[],
                    // nothing is edited.
                    object[] ar = context.Instance as object[];
                    if (ar != null)
                    {
                        // The three flags start true and are ANDed with every matching attribute,
                        // so an option stays on only if no attribute turns it off. For example,
                        // ShowUnits true on one object and false on another gives false.
                        // Properties without the attribute leave the flags unchanged.
                        bool canShowUnits = true;
                        bool canReverse = true;
                        bool isReverseChecked = true;

                        Variable var = null;
                        foreach (object instance in ar)
                        {
                            var pi = instance.GetType().GetProperty(context.PropertyDescriptor.Name);
                            if (pi != null)
                            {
                                // The dialog is seeded with the first non-null Variable found
                                // under this property name. Later objects only add their attribute
                                // options.
                                if (var == null)
                                {
                                    var = (Variable)pi.GetValue(instance, null);
                                }

                                VariableEditorOptionsAttribute[] ca = (VariableEditorOptionsAttribute[])System.Attribute.GetCustomAttributes(pi, typeof(VariableEditorOptionsAttribute));
                                foreach (VariableEditorOptionsAttribute vae in ca)
                                {
                                    canShowUnits &= vae.ShowUnits;
                                    canReverse &= vae.AllowReverse;
                                    isReverseChecked &= vae.ReverseDefault;
                                }

                            }
                        }

                        using (FormLoadSeriesEditor form = new FormLoadSeriesEditor(var))
                        {
                            form.ShowUnits = canShowUnits;
                            form.AllowReverse = canReverse;
                            form.ReverseChecked = isReverseChecked;
                            if (editorService.ShowDialog(form) == DialogResult.OK)
                            {
                                // Each object's Variable is looked up again by property name, and
                                // all of them receive the same series and units. Objects lacking
                                // the property or holding null are skipped.
                                foreach (object instance in ar)
                                {
                                    var pi = instance.GetType().GetProperty(context.PropertyDescriptor.Name);
                                    if (pi != null)
                                    {
                                        var = (Variable)pi.GetValue(instance, null);
                                        if (var != null)
                                        {
                                            var.XmlLoadSeries = form.LoadValues;
                                            var.UsedUnits = form.SelectedUnits;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    #endregion;
                }
                #endregion
            }
        }
        return base.EditValue(context, provider, value);
    }

    /// <summary>
    /// Получает стиль редактирования, используемого методом EditValue(ITypeDescriptorContext, IServiceProvider, Object).
    /// </summary>
    /// <param name="context"></param>
    /// <returns></returns>
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
        // A non-null context gives Modal, which makes the grid show the ellipsis button that calls
        // EditValue.
        if (context != null)
        {
            return UITypeEditorEditStyle.Modal;
        }

        return base.GetEditStyle(context);
    }
    
    /// <summary>
    /// Рисует значение данного объекта, используя метод PaintValueEventArg.Graphics 
    /// предоставленный в PaintValueEventArgs.
    /// </summary>
    /// <param name="context"></param>
    /// <returns></returns>
    public override bool GetPaintValueSupported(ITypeDescriptorContext context)
    {
        return true;
    }

    /// <summary>
    /// Рисует изображение, представляющее указанное значение. 
    /// </summary>
    /// <param name="e"></param>
    public override void PaintValue(PaintValueEventArgs e)
    {
        bool painted = false;

        if (e.Value is Variable)
        {
            Variable var = e.Value as Variable;

            if (var.XmlLoadSeries != null)
            {

                // Only the first range child element of the series document's root is inspected.
                System.Xml.XmlNode xn = var.XmlLoadSeries.DocumentElement;

                System.Xml.XmlNode xRange = xn["range"];

                // A missing range element or back attribute leaves painted false, so the base
                // painting is used.
                if (xRange != null && xRange.Attributes["back"] != null)
                {
                    // Convert.ToBoolean accepts True or False in any case and throws
                    // FormatException on other text. For example, back="true" draws the up-down
                    // arrow and back="false" the single up arrow.
                    bool back = Convert.ToBoolean(xRange.Attributes["back"].Value, System.Globalization.CultureInfo.InvariantCulture);

                    if (back)
                    {
                        e.Graphics.DrawImage(Properties.Resources.arrow_up_down, e.Bounds);
                    }
                    else
                    {
                        e.Graphics.DrawImage(Properties.Resources.arrow_up, e.Bounds);
                    }

                    painted = true;
                }

            }
        }

        // Values that are not Variable, or that have no series XML, also fall through to the base
        // painting.
        if (!painted)
        {
            base.PaintValue(e);
        }



    }

}
