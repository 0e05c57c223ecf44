/*
 * Describes a modal dialog with an owner form that exposes a result after it closes.
 */
using System.Windows.Forms;

namespace ServiceApplication.Core
{
    public interface IDialogInvoked
    {
        Form Owner { get; set; }
        DialogResult ShowDialog();
        object Result { get; }
    }
}
