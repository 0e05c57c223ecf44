/*
 * A label whose right-click menu offers fixed point sizes. Picking one replaces the font with a
 * bold generic sans-serif font of that size.
 */
using System;
using System.Windows.Forms;

using System.Drawing;
using System.ComponentModel;


namespace ServiceApplication.Devices.m520.Classes
{
	[ToolboxItem(false)]
	public class ScalableLabel : Label
	{
		public ScalableLabel() : base()
		{
			ContextMenuStrip strip = new ContextMenuStrip();
			this.ContextMenuStrip = strip;

			AddItem(strip, 14);
			AddItem(strip, 28);
			AddItem(strip, 48);
			AddItem(strip, 72);
			AddItem(strip, 144);
		}

		/// <summary>
		/// The size is kept in Tag so the single shared click handler can tell which item was
		/// picked.
		/// </summary>
		private void AddItem(ContextMenuStrip menu, int value)
		{
			ToolStripMenuItem mi = new ToolStripMenuItem(value.ToString());
			mi.Click += new EventHandler(item_Click);
			mi.Tag = value;
			menu.Items.Add(mi);
		}

		private void item_Click(object sender, EventArgs e)
		{
			if (sender is ToolStripMenuItem)
			{
				ToolStripMenuItem mi = sender as ToolStripMenuItem;

				// Items whose Tag is not an int are ignored; the label's previous font family and
				// style are not kept.
				if (mi.Tag is Int32)
				{
					int value = Convert.ToInt32(mi.Tag);
					this.Font = new Font(FontFamily.GenericSansSerif, value, FontStyle.Bold);
				}
			}
		}
	}
}
