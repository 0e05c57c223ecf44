/*
 * Provides a drop-down property-grid editor that lists HART units for one signal Guid and returns
 * the clicked unit as HartUnits. SupportedSignal is static, so one value, Variable.PressureId
 * until it is changed, applies to every use of the editor.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System;
using System.Drawing.Design;
using System.Data;
using ServiceApplication.Types;

namespace ServiceApplication.Check.Common
{
	public class HartUnitsTypeEditor : UITypeEditor
	{
		/// <summary>
		/// Единица измерения, для которой необходимо выбрать 
		/// поддерживаемую HART единицу измерения
		/// </summary>
		public static Guid SupportedSignal
		{
			get;
			set;
		}
		static HartUnitsTypeEditor()
		{
			SupportedSignal = ServiceApplication.Types.Variable.PressureId;
		}

		public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object value )
		{
			IWindowsFormsEditorService svc = ( IWindowsFormsEditorService )
				       provider.GetService( typeof( IWindowsFormsEditorService ) );

			if ( svc != null )
			{
				DataTable dt = DataTemplateFactory.CreateHartUnitsTemplate( new Guid[] { SupportedSignal } );

			    var listBox = new ListBox();

			    listBox.Dock = DockStyle.Fill;
			    listBox.DisplayMember = "unitName";
			    listBox.ValueMember = "unitId";
			    listBox.DataSource = dt;

                // chosen tells a click apart from the drop-down closing some other way.
                // DropDownControl returns once the list closes, and without a click the original
                // value is returned. A missing editor service yields null instead.
                bool chosen = false;
                listBox.Click += ( sender, e ) => { chosen = true; svc.CloseDropDown(); };

				svc.DropDownControl( listBox );

				if ( !chosen )
					return value;

				return (HartUnits)( listBox.SelectedItem as DataRowView ).Row["unitId"];
			}

			return null;
		}

		public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context )
		{
			return UITypeEditorEditStyle.DropDown;
		}
	}
}
