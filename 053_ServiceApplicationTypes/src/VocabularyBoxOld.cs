/*
 * A combo box that picks a text entry from a DataView, where each row has textId, textType and
 * textValue columns. It marks the field with an error while empty, and it enables the delete
 * button only when an item is selected. AcceptValue returns the selected entry's id or adds the
 * typed text as a new row.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Linq;

using ServiceApplication.Types.Properties;

namespace ServiceApplication.Types {
  public partial class VocabularyBoxOld : UserControl {
    private DataView mView;
    private int mTextType;
    private bool mValid;

    public event EventHandler ValueChanged;

    public VocabularyBoxOld() {
      InitializeComponent();
    }

    public void SetView(DataView view, int textType) {
      // DisplayMember is cleared before the data source changes and set again once the new view is
      // bound.
      cbValue.DisplayMember = null;
      mView = view;
      cbValue.DataSource = mView;
      cbValue.DisplayMember = "textValue";
      mTextType = textType;
      CheckData();
    }

    public override string Text {
      get { return cbValue.Text; }
      set {
        cbValue.Text = value;
        CheckData();
      }
    }
    public Guid Id {
      get {
        DataRowView dr = cbValue.SelectedItem as DataRowView;
        Guid ret = Guid.Empty;
        if (dr != null) {
          ret = new Guid(Convert.ToString(dr["textId"]));
        }
        return ret;
      }
      // Looks up the row by id and the current text type, and sets Text only when exactly one row
      // matches; otherwise the box is left as it is.
      set {
        if (mView != null) {
          DataRow[] drrows = mView.Table.Select(
            string.Format("textId = '{0}' and textType = '{1}'",
            value, mTextType));
          if (drrows.Length == 1) {
            Text = Convert.ToString(drrows[0]["textValue"]);
          }
        }
      }
    }
    public bool IsValid {
      get {
        return mValid;
      }
    }
    /// <summary>
    /// When nothing is selected, the typed text is added to the view under a new Guid and the
    /// current text type, and EndEdit commits the row.
    /// </summary>
    public Guid AcceptValue() {
      Guid ret = Guid.Empty;
      DataRowView dr = cbValue.SelectedItem as DataRowView;
      if (dr != null) {
        ret = new Guid(Convert.ToString(dr["textId"]));
      }
      else {
        string s = cbValue.Text;
        dr = mView.AddNew();
        ret = Guid.NewGuid();
        dr["textId"] = ret;
        dr["textType"] = mTextType;
        dr["textValue"] = s;
        dr.EndEdit();
      }
      return ret;
    }
    /// <summary>
    /// The error and validity depend only on whether there is text; deleting also needs a selected
    /// row.
    /// </summary>
    private void CheckData() {
      bool canDelete = true;
      string sError = string.Empty;
      if (string.IsNullOrEmpty(cbValue.Text)) {
        sError = "Поле должно быть заполнено";
        canDelete = false;
      }
      if (cbValue.SelectedItem == null) {
        canDelete = false;
      }
      bDelete.Enabled = canDelete;
      errorProvider1.SetError(this, sError);
      mValid = string.IsNullOrEmpty(sError);
    }

    /// <summary>
    /// It is wired to three combo box events, so one edit can raise ValueChanged more than once.
    /// </summary>
    private void Box_ValueChanged(object sender, EventArgs e) {
      CheckData();
      if (ValueChanged != null) {
        ValueChanged(this, EventArgs.Empty);
      }
    }

    private void bDelete_Click(object sender, EventArgs e) {
      if (cbValue.SelectedItem != null) {
        DataRowView dr = cbValue.SelectedItem as DataRowView;
        if (dr != null) {
          dr.Delete();
        }
      }
    }
  }
}
