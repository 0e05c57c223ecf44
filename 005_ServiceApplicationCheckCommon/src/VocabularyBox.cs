/*
 * A WinForms user control that shows a read-only text chosen from the check_vocabulary table,
 * where each entry has a Guid id, a text and a vocabulary type. Set the type with SetData or
 * SetParams before any lookup, because every query filters rows by that type's integer value. A
 * value can arrive in three ways. The "..." button opens VocabularyForm and takes its result. The
 * TextId and TextValue setters look up an existing row. AcceptValue matches ignoring case and
 * inserts a new row when nothing matches. A successful path sets the id, text, textbox and valid
 * flag together, but only the dialog path raises ValueChanged.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.DB;


namespace ServiceApplication.Check.Common
{

    public class VocabularyBox : UserControl
    {
        private Guid mTextId;
        private string mTextValue;
        private Vocabulary mTextType;
        /// <summary>
        /// Starts false and becomes true once any path stores a value; nothing here sets it back to
        /// false.
        /// </summary>
        private bool mValid;
        private TextBox tbValue;
        private Button bDialog;
        private IContainer components;

        public event EventHandler ValueChanged;

        public VocabularyBox()
        {
            InitializeComponent();
            mValid = false;
            mTextId = Guid.Empty;
            mTextValue = string.Empty;
        }

        /// <summary>
        /// Passed as given to VocabularyForm each time the dialog opens.
        /// </summary>
        [DefaultValue(false), Browsable(true)]
        public bool FreezeValues
        {
            get; set;
        }

        public void SetData(Vocabulary vocabularyType)
        {
            mTextType = vocabularyType;
        }

        private void OnClick(object sender, EventArgs e)
        {
            if (sender == bDialog)
            {
                using (VocabularyForm form = new VocabularyForm(mTextType, mTextId, this.FreezeValues))
                {
                    // If the dialog returns OK with an empty value, the state stays as it was and
                    // no event is raised.
                    if (form.ShowDialog() == DialogResult.OK && !string.IsNullOrEmpty(form.ResultValue))
                    {
                        mTextId = form.ResultId;
                        mTextValue = form.ResultValue;
                        tbValue.Text = mTextValue;
                        mValid = true;

                        this.CallValueChanged();
                    }
                }
            }
        }

        public Guid TextId
        {
            get
            {
                return mTextId;
            }
            set
            {
                // While in the designer the setter does nothing, so no database lookup runs at
                // design time.
                if (!this.DesignMode)
                {
                    this.SetId(value);
                }
            }
        }

        public string TextValue
        {
            get
            {
                return mTextValue;
            }
            set
            {
                if (!this.DesignMode)
                {
                    this.SetValue(value);
                }
            }
        }

        public Vocabulary TextType
        {
            get
            {
                return mTextType;
            }
        }

        private void CallValueChanged()
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }

        public bool Valid
        {
            get 
            { 
                return mValid; 
            }
        }

        /// <summary>
        /// Looks up the text for this id within the current type. If the database does not open, no
        /// row is found or the text is empty, the previous id, text and validity stay as they were.
        /// </summary>
        private void SetId(Guid id)
        {
            object res = null;
            if (Database.Instance.Open(this))
            {
                res = Database.Instance.ExecuteScalar(string.Format("select textValue from check_vocabulary where textType = {0} and textId = '{1}';", Convert.ToInt32(mTextType), id));
                Database.Instance.Close(this);
            }
            string sb = Convert.ToString(res);
            if (!string.IsNullOrEmpty(sb))
            {
                mTextId = id;
                mTextValue = sb;
                tbValue.Text = sb;
                mValid = true;
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive, and the first matching row wins. If no row
        /// matches, the state is left unchanged and nothing is inserted.
        /// </summary>
        private void SetValue(string text)
        {
            DataSet dataSet = new DataSet("data");
            dataSet.Tables.Add(Database.Instance.GetTableTemplate("check_vocabulary"));

            if (Database.Instance.Open(this))
            {
                DataAdapter adapter;
                Database.Instance.GetTable(string.Format("select * from check_vocabulary where textType = {0};", Convert.ToInt32(mTextType)), dataSet, "check_vocabulary", out adapter);
                bool find = false;
                Guid id = Guid.Empty;
                foreach (DataRow row in dataSet.Tables["check_vocabulary"].Rows)
                {
                    string ss = Convert.ToString(row["textValue"]);
                    if (ss == text)
                    {
                        // The textId column is read as a string and then parsed into a Guid.
                        id = new Guid(Convert.ToString(row["textId"]));
                        find = true;
                        break;
                    }
                }
                if (find)
                {
                    mTextId = id;
                    mTextValue = text;
                    tbValue.Text = mTextValue;
                    mValid = true;
                }
                Database.Instance.Close(this);
            }
        }

        /// <summary>
        /// Compares texts ignoring case and does not stop at the first hit, so the last matching
        /// row supplies both the id and the stored spelling. For example, passing "steel" when the
        /// table holds "Steel" keeps the row's id and shows "Steel". If the database does not open,
        /// nothing changes.
        /// </summary>
        public void AcceptValue(Guid id, string text)
        {
            DataSet dataSet = new DataSet("data");
            dataSet.Tables.Add(Database.Instance.GetTableTemplate("check_vocabulary"));

            if (Database.Instance.Open(this))
            {
                DataAdapter adapter;
                Database.Instance.GetTable(string.Format("select * from check_vocabulary where textType = {0};", Convert.ToInt32(mTextType)), dataSet, "check_vocabulary", out adapter);
                bool find = false;
                foreach (DataRow row in dataSet.Tables["check_vocabulary"].Rows)
                {
                    string ss = Convert.ToString(row["textValue"]);
                    if (ss.ToLower() == text.ToLower())
                    {
                        id = new Guid(Convert.ToString(row["textId"]));
                        text = ss;
                        find = true;
                    }
                }
                if (!find)
                {
                    // The array supplies id, type and text in that order, so it must follow the
                    // column order of the table template.
                    dataSet.Tables["check_vocabulary"].Rows.Add(new object[] { id, mTextType, text });
                    Database.Instance.UpdateTable(dataSet, "check_vocabulary", adapter);                    
                }

                mTextId = id;
                mTextValue = text;
                tbValue.Text = mTextValue;
                mValid = true;
                Database.Instance.Close(this);
            }
        }

        public void SetParams(string textValue, Vocabulary vocabularyType)
        {
            // The type is set first because the TextValue setter's lookup filters by it.
            SetData(vocabularyType);
            TextValue = textValue;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The textbox fills the control and is read-only, so its text changes only through the
        /// code paths above. The button is docked at the right edge.
        /// </summary>
        private void InitializeComponent()
        {
            tbValue = new TextBox();
            bDialog = new Button();
            SuspendLayout();
            tbValue.BackColor = SystemColors.Window;
            tbValue.Dock = DockStyle.Fill;
            tbValue.Location = new Point(0, 0);
            tbValue.MinimumSize = new Size(0, 20);
            tbValue.Multiline = true;
            tbValue.Name = "tbValue";
            tbValue.ReadOnly = true;
            tbValue.Size = new Size(296, 51);
            tbValue.TabIndex = 0;
            bDialog.AutoSize = true;
            bDialog.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            bDialog.Dock = DockStyle.Right;
            bDialog.Location = new Point(296, 0);
            bDialog.Name = "bDialog";
            bDialog.Size = new Size(26, 51);
            bDialog.TabIndex = 1;
            bDialog.Text = "...";
            bDialog.UseVisualStyleBackColor = true;
            bDialog.Click += OnClick;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Transparent;
            Controls.Add(tbValue);
            Controls.Add(bDialog);
            Name = "VocabularyBox2";
            Size = new Size(322, 51);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
