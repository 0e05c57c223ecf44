/*
 * A drop-down list of one vocabulary's entries from the check_vocabulary table, which the user can
 * pick from and add to. The four-argument constructor loads the rows of the given textType, seeds
 * a single placeholder row when none exist, and binds the grid; Load then selects the row whose
 * textId matches the default id. Rows created later get a fresh Guid and the vocabulary type
 * through TableNewRow. Ok writes the whole table back through the stored adapter and, only if that
 * succeeds, exposes the current row through Success, ResultId and ResultValue; both buttons close
 * the editor service's drop-down.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Xml.Schema;
using ServiceApplication.Core;
using ServiceApplication.Core.DB;

namespace ServiceApplication.Check.Common
{
    public partial class VocabularyValueSelector : UserControl
    {
        private Vocabulary mVocabularyType;
        private DataSet mDataset;
        private DataAdapter mdaVocabulary;
        /// <summary>
        /// True between CellBeginEdit and CellEndEdit; while set, CheckData keeps Ok disabled.
        /// </summary>
        private bool mEditingMode;
        private bool mSuccess;
        private Guid mResultId;
        private string mResultValue;
        private Guid mDefaultId;
        private IWindowsFormsEditorService mService;
        /// <summary>
        /// When true, Load makes every existing row read-only; the grid's new-row line is not
        /// affected.
        /// </summary>
        private bool mFreezeValues;

        public VocabularyValueSelector()
        {
            InitializeComponent();

            // The designer size becomes the floor, so the resizable drop-down can grow but not
            // shrink below it.
            this.MinimumSize = this.Size;

            // Only the textValue column is shown; textId and textType stay in the table without
            // grid columns.
            dgvList.AutoGenerateColumns = false;
            
            DataGridViewTextBoxColumn column0 = new DataGridViewTextBoxColumn();
            column0.DataPropertyName = "textValue";
            column0.Name = column0.DataPropertyName;
            column0.HeaderText = "Значение";
            dgvList.Columns.Add(column0);

            mEditingMode = false;
            mSuccess = false;
            mResultId = Guid.Empty;
            // Uses the same default text as the placeholder row seeded for an empty vocabulary.
            mResultValue = "соответствует";
            mFreezeValues = false;
        }

        public VocabularyValueSelector(Vocabulary vocabularyType, Guid defaultId, IWindowsFormsEditorService service, bool freezeValues)
            : this()
        {
            mVocabularyType = vocabularyType;
            mService = service;
            mDefaultId = defaultId;

            mDataset = new DataSet("data");
            // The template gives the table its schema before the fill and before the grid is
            // bound.
            mDataset.Tables.Add(Database.Instance.GetTableTemplate("check_vocabulary"));

            mFreezeValues = freezeValues;            

            DatabaseResult result = Database.Instance.Open(this);
            try
            {
                if (result)
                {
                    // The enum is written as its integer, so a vocabulary whose value is 3
                    // produces "where textType in (3)". The adapter is kept for the save in
                    // OnClick.
                    result = Database.Instance.GetTable(String.Format("select * from check_vocabulary where textType in ({0});", Convert.ToInt32(mVocabularyType)), mDataset, "check_vocabulary", out mdaVocabulary);
                    
                    // Attached after the fill, so loaded rows keep their ids and only rows created
                    // afterwards get a new Guid.
                    mDataset.Tables["check_vocabulary"].TableNewRow += new DataTableNewRowEventHandler(ControlXmlDataBlockSelector_TableNewRow);
                    
                    if (mDataset.Tables["check_vocabulary"].Rows.Count == 0)
                    {
                        DataRow newRow = mDataset.Tables["check_vocabulary"].NewRow();
                        // NewRow has already fired TableNewRow with a fresh Guid; this overwrites
                        // it with Guid.Empty for the placeholder.
                        newRow["textId"] = Guid.Empty;
                        newRow["textType"] = Convert.ToInt32(mVocabularyType);
                        newRow["textValue"] = "соответствует";
                        mDataset.Tables["check_vocabulary"].Rows.Add(newRow);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                result = Database.Instance.Close(this);
            }

            // Bound after the fill: Mono's grid loses its new-row placeholder when the bound table
            // gets its rows later.
            dgvList.DataSource = mDataset;
            dgvList.DataMember = "check_vocabulary";

            // Sets Ok's initial enabled state from the freshly bound grid.
            CheckData();
        }

        /// <summary>
        /// Dispose calls this before base disposal. It removes the TableNewRow handler, which works
        /// because a delegate for the same target and method compares equal.
        /// </summary>
        private void BeforeDisposing()
        {
            if (mDataset != null && mDataset.Tables["check_vocabulary"] != null)
                mDataset.Tables["check_vocabulary"].TableNewRow -= new DataTableNewRowEventHandler(ControlXmlDataBlockSelector_TableNewRow);
        }

        private void ControlXmlDataBlockSelector_TableNewRow(object sender, DataTableNewRowEventArgs e)
        {
            e.Row["textId"] = Guid.NewGuid();
            e.Row["textType"] = Convert.ToInt32(mVocabularyType);
        }

        public bool Success { get { return mSuccess; } }
        public Guid ResultId { get { return mResultId; } }
        public string ResultValue { get { return mResultValue; } }

        private void dgvList_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
        }

        private void onDataChanged(object sender, EventArgs e)
        {
            CheckData();
        }

        /// <summary>
        /// Ok is enabled only when a real data row is current and no cell is being edited.
        /// </summary>
        private void CheckData()
        {
            bool enableOk = true;

            if (dgvList.CurrentRow == null)
                enableOk = false;
            else if (dgvList.CurrentRow.IsNewRow)
                enableOk = false;
            else if (mEditingMode)
                enableOk = false;

            bOk.Enabled = enableOk;
        }

        /// <summary>
        /// Runs once the control loads. If no row's textId matches the default id, the grid's own
        /// current cell is left as is.
        /// </summary>
        private void FormDataBlockSelector_Load(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dgvList.Rows)
            {
                if (!row.IsNewRow)
                {
                    row.ReadOnly = mFreezeValues;

                    DataRow dataRow = (row.DataBoundItem as DataRowView).Row;
                    // textId is read back as text and parsed, so the placeholder's Guid.Empty
                    // matches a default id of Guid.Empty.
                    Guid id = new Guid(Convert.ToString(dataRow["textId"]));
                    if (id == mDefaultId)
                        dgvList.CurrentCell = row.Cells[0];
                }
            }
            dgvList.Columns["textValue"].AutoSizeMode =  DataGridViewAutoSizeColumnMode.Fill;
            dgvList.Focus();
        }

        private void dgvList_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            mEditingMode = true;
            CheckData();
        }

        private void dgvList_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            mEditingMode = false;
            CheckData();
        }

        /// <summary>
        /// Ok saves pending changes first and reads the current row only after a successful save.
        /// If the save fails or throws, Success stays false and the drop-down still closes.
        /// </summary>
        private void OnClick(object sender, EventArgs e)
        {
            if (sender == bOk)
            {
                if (dgvList.CurrentRow != null)
                { 
                    DatabaseResult result = Database.Instance.Open(this);
                    try
                    {    
                        if (result)
                        {
                            result = Database.Instance.UpdateTable(mDataset, "check_vocabulary", mdaVocabulary);
                            if (result)
                            {
                                DataRow row = (dgvList.CurrentRow.DataBoundItem as DataRowView).Row;
                                // The current row is read after the update, so a row added in this
                                // session returns the Guid assigned by TableNewRow.
                                mResultId = new Guid(Convert.ToString(row["textId"]));
                                mResultValue = Convert.ToString(row["textValue"]);
                                mSuccess = true;
                            }
                        }
                    } 
                    catch 
                    {
                    }
                    finally
                    {
                        result = Database.Instance.Close(this);
                    }
                }
                mService.CloseDropDown();
            }
            if (sender == bCancel)
            {
                mService.CloseDropDown();
            }
        }

        /// <summary>
        /// Switches the grid between a 3D border and none.
        /// </summary>
        public void ShowBorder(bool show)
        {
            if (show)
                dgvList.BorderStyle = BorderStyle.Fixed3D;
            else
                dgvList.BorderStyle = BorderStyle.None;
        }
    }
}
