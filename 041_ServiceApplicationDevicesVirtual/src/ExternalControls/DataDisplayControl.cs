using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;

namespace ServiceApplication.Devices.VirtualMeter.ExternalControls
{
	/// <summary>
	/// Контрол отображения данных
	/// </summary>
	[ToolboxItem( false )]
	public class DataDisplayControl : UserControl
	{
		/// <summary>
		/// Обязательная переменная конструктора.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Конструктор класса
		/// </summary>
		public DataDisplayControl()
		{
			// Этот вызов является обязательным для конструктора.
			InitializeComponent();
		}

		/// <summary>
		/// Освободить все используемые ресурсы.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// disposing is true only for an explicit Dispose, so the child components are released
			// only then and not from a finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// The base call runs on both paths and releases the control's own handle.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Обязательный метод для поддержки конструктора - не изменяйте
		/// содержимое данного метода при помощи редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // DataDisplayControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DataDisplayControl";
            this.Size = new System.Drawing.Size(496, 338);
            this.ResumeLayout(false);

		}

        #endregion
    }
}
