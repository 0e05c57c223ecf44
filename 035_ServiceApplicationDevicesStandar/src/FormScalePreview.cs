/*
 * Modal preview of a manometer scale: a scale control fills the form, and ticks 0 to numberTrics
 * are mapped onto the validator's LastLrv to LastUrv range. The number of labelled ticks is the
 * tick count divided by the step and rounded; for example, 250 ticks with a step of 10 give 25.
 * Because KeyPreview is set, Escape closes the form even while the scale control has focus.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ScaleMeter;

namespace ServiceApplication.Devices.StandartManometer
{
	public class FormScalePreview : Form
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// FormScalePreview
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ClientSize = new System.Drawing.Size(526, 266);
			this.KeyPreview = true;
			this.Name = "FormScalePreview";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Предварительный просмотр шкалы";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
			this.ResumeLayout(false);
		}

		private StandartManometer mLibObject;
		private ScaleControl mScale;

		public FormScalePreview(StandartManometer libObject, int numberTrics, double step)
		{
			InitializeComponent();
			mLibObject = libObject;

			mScale = new ScaleControl();
			mScale.Parent = this;
			mScale.Dock = DockStyle.Fill;

			mScale.TrickValueStart = 0;
			mScale.ValueStart = mLibObject.Validator.LastLrv;

			mScale.TrickValueEnd = numberTrics;
			mScale.ValueEnd = mLibObject.Validator.LastUrv;

			mScale.FirstTricks = Convert.ToInt32((mScale.TrickValueEnd - mScale.TrickValueStart) / step);
		}

		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				Close();
			}
		}
	}
}
