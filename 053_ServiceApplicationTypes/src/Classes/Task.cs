/*
 * Declares a task as a callback that receives the Control running it.
 */
using System.Windows.Forms;

namespace ServiceApplication.Types.Classes
{
    public delegate void Task(Control executer);
}
