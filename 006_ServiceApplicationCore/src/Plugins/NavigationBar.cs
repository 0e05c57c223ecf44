/*
 * Draws a breadcrumb bar: UpdatePath clears and disposes the current children, then adds a link
 * per non-empty ancestor caption in reverse enumeration order, separated by arrow images, followed
 * by a plain label for lastControl and a closing link. Every created item shares RollBackClick as
 * its Click handler and carries its position in Tag.
 */
namespace ServiceApplication.Core.Plugins
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using ServiceApplication.Core;
    using ServiceApplication.Core.Properties;
    using System.Collections.Generic;
    using System.Text;

    [ToolboxItem(false)]
    public class NavigationBar: FlowLayoutPanel
    {
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
        }

        public NavigationBar()
        {
            this.InitializeComponent();
            // Lets the panel grow to fit the generated links instead of clipping them.
            AutoSize = true;
        }

        /// <summary>
        /// Attached to items when UpdatePath runs, so a handler subscribed afterwards reaches them
        /// only on the next UpdatePath call.
        /// </summary>
        public event EventHandler RollBackClick;

        /// <summary>
        /// lastControl must not be null, since its Text is read unconditionally.
        /// </summary>
        public void UpdatePath(IEnumerable<Control> controls, Control lastControl)
        {
            int count = Controls.Count;
            // Walks backwards so RemoveAt never shifts the indexes still to visit; each removed
            // child is disposed here because the bar created it.
            for (int i = count-1; i >= 0; i--)
            {
                Control oControl = Controls[i];
                Controls.RemoveAt(i);
                oControl.Dispose();
            }

            StringBuilder sb = new StringBuilder();
            int index = 0;
            var list = new List<Control>(controls);
            // Reverses the enumeration, so the last control given appears leftmost.
            list.Reverse();
            foreach (Control control in list)
            {
                string text = control.Text;
                if (sb.Length > 0) {
                    sb.AppendFormat(" > {0}", text);
                } else {
                    sb.Append(text);
                }
                // Empty captions get neither arrow nor link and do not advance index, so Tags stay
                // consecutive over visible links only.
                if (!String.IsNullOrEmpty(text)) {
                    if (index > 0) {
                        PictureBox img = new PictureBox();
                        img.Anchor = (AnchorStyles.Left);
                        img.BackColor = Color.Transparent;
                        img.Image = Resources.arrow_right2;
                        img.Size = Resources.arrow_right2.Size;
                        img.Margin = new Padding(0, 0, 0, 0);
                        Controls.Add(img);                    
                    }
                    LinkLabel link = new LinkLabel();
                    link.Anchor = (AnchorStyles.Left);
                    link.AutoSize = true;
                    link.BackColor = Color.Transparent;
                    link.ImageAlign = ContentAlignment.MiddleLeft;
                    link.TextAlign = ContentAlignment.MiddleRight;
                    link.Margin = new Padding(3, 10, 3, 10);
                    link.Text = text;
                    link.Name = "sb" + text;
                    link.Click += RollBackClick;
                    // Example: controls A, "", B become B (Tag 0), arrow, A (Tag 1); the label
                    // then gets Tag 2.
                    link.Tag = index++;
                    Controls.Add(link);
                }
            }

            // sb stays empty unless some caption was non-empty, so this arrow before the label
            // appears only when at least one link was added.
            if (sb.Length > 0) {
                PictureBox img = new PictureBox();
                img.Anchor = (AnchorStyles.Left);
                img.BackColor = Color.Transparent;
                img.Image = Resources.arrow_right2;
                img.Size = Resources.arrow_right2.Size;
                img.Margin = new Padding(0, 0, 0, 0);
                Controls.Add(img);
            }
 
            Label label = new Label();
            label.Anchor = (AnchorStyles.Left);
            label.AutoSize = true;
            label.BackColor = Color.Transparent;
            label.ImageAlign = ContentAlignment.MiddleLeft;
            label.TextAlign = ContentAlignment.MiddleRight;
            label.Margin = new Padding(3, 10, 3, 10);
            label.Text = lastControl.Text;
            label.Name = "sb" + lastControl.Text;
            label.Click += RollBackClick;
            label.Tag = index++;
            Controls.Add(label);

            LinkLabel link1 = new LinkLabel();
            link1.Anchor = (AnchorStyles.Left);
            link1.AutoSize = true;
            link1.BackColor = Color.Transparent;
            link1.ImageAlign = ContentAlignment.MiddleLeft;
            link1.TextAlign = ContentAlignment.MiddleRight;
            link1.Margin = new Padding(3, 10, 3, 10);
            link1.Text = "Закрыть";
            link1.Name = "sbClose";
            link1.Click += RollBackClick;
            // -1 marks the closing item, distinct from every non-negative path position.
            link1.Tag = -1;
            Controls.Add(link1);
        }
    }
}
