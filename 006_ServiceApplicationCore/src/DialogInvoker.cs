using System;
using System.Windows.Forms;

namespace ServiceApplication.Core
{
    /// <summary>
    /// Вызов диалоговых окон.
    /// </summary>
    public class DialogInvoker
    {
        private class DialogInvokeResult
        {
            private DialogResult mDialogResult;

            private object mValue;

            /// <summary>
            /// Создает экземпляр результата вызова диалога.
            /// </summary>
            /// <param name="dialogResult">Результат диалога</param>
            /// <param name="value">Результат работы диалога</param>
            public DialogInvokeResult(DialogResult dialogResult, object value)
            {
                mDialogResult = dialogResult;
                mValue = value;
            }

            /// <summary>
            /// Результат диалога.
            /// </summary>
            public DialogResult DialogResult
            {
                get { return mDialogResult; }
            }

            /// <summary>
            /// Результат работы диалога.
            /// </summary>
            public object Value
            {
                get { return mValue; }
            }
        }

        /// <summary>
        /// Signature used to move the dialog call onto the form's thread.
        /// </summary>
        private delegate DialogInvokeResult DelegateShowDialog(Type dialogType, object data);

        private Form mForm;

        /// <summary>
        /// Создает экземпляр вызова диалогов.
        /// </summary>
        /// <param name="form">Текущая форма</param>
        public DialogInvoker(Form form)
        {
            mForm = form;
        }

        /// <summary>
        /// Отображает диалоговое окно как модальное.
        /// </summary>
        /// <param name="dialogType">Тип диалога</param>
        /// <param name="data">Отправляемые данные</param>
        /// <param name="result">Результат</param>
        /// <returns>Результат работы диалога DialogResult</returns>
        public DialogResult ShowDialog(Type dialogType, object data, out object result)
        {
            DialogInvokeResult ret = null;
            // When called from another thread, the dialog is shown on the form's UI thread through
            // Invoke, which blocks the caller until the dialog closes.
            if (mForm.InvokeRequired)
            {
                ret = (DialogInvokeResult)mForm.Invoke(new DelegateShowDialog(ShowDialogInternal), dialogType, data);
            }
            else
            {
                ret = ShowDialogInternal(dialogType, data);
            }
            result = ret.Value;
            return ret.DialogResult;
        }
        DialogInvokeResult ShowDialogInternal(Type dialogType, object data)
        {
            // dialogType needs a public constructor that takes the single data argument, and it
            // must implement IDialogInvoked. Otherwise creation or the cast throws.
            object dialog = Activator.CreateInstance(dialogType, new object[]{data});
            IDialogInvoked invoked = (IDialogInvoked)dialog;
            // The host form owns the dialog, so the dialog stays modal to it.
            invoked.Owner = mForm;
            DialogResult dialogResult = invoked.ShowDialog();
            return new DialogInvokeResult(dialogResult, invoked.Result);
        }
    }
}
