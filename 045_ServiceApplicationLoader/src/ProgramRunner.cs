/*
 * Starts the main form under the single-instance guard, returns at once when another copy is
 * already running, and reports any startup or runtime error in a dialog.
 */
using System;
using ServiceApplication.Core;

namespace ServiceApplication.Loader
{

    [Serializable]
    public class ProgramRunner
    {

        public static void Run()
        {
            try
            {
                OneInstance _oneInstance = new OneInstance();
                if (_oneInstance.AlreadyRunned)
                    return;
                FormMain program = new FormMain();
                _oneInstance.ControlledForm = program;
                System.Windows.Forms.Application.Run(program);
                // Reached only after Application.Run returns when the main form closes.
                _oneInstance.Dispose();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error running program");
                System.Windows.Forms.Application.Exit();
            }
        }


    }
}
