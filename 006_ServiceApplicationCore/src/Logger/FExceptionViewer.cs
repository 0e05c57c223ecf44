/*
 * Shows an exception chain in a modal error dialog and lets the user send it as a report through
 * the mail client. The constructor takes the exception and method from an FExceptionViewerQuery.
 * The form's Load handler then calls ShowComments, which writes every message and then every stack
 * trace of the InnerException chain through AppendText. The send button goes through OnClick to
 * MailTo, which builds plain text with GetExceptionMessage and passes a mailto URI to the shell,
 * shortening it until the shell accepts it. IDialogInvoked members forward to the Form's own Owner
 * and ShowDialog.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using ServiceApplication.Core;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Diagnostics;
using System.ComponentModel;

namespace ServiceApplication.Core.Logger
{
    internal partial class FExceptionViewer : CustomForm, IDialogInvoked
    {
        public FExceptionViewer(object obj)
        {
            InitializeComponent();
            //Добавляем иконку и звук ошибки, показываем кнопку отправки сообщения
            Icon icon = SystemIcons.Error;
            // The system error icon is drawn onto a bitmap of its own size, because a PictureBox
            // shows an Image. The box is then resized to fit it.
            Bitmap bitmap = new Bitmap(icon.Width, icon.Height);
            Graphics gh = Graphics.FromImage(bitmap);
            gh.DrawIcon(icon, 0,0);
            pbIcon.Image = bitmap;
            pbIcon.Width = icon.Width;
            pbIcon.Height = icon.Height;
            System.Media.SystemSounds.Exclamation.Play();
            // Only this query type fills mExc and mMethod, which ShowComments and MailTo read
            // later.
            if (obj is FExceptionViewerQuery)
            {
                FExceptionViewerQuery query = obj as FExceptionViewerQuery;
                mExc = query.Exc;
                mMethod = query.Method;
            }
            bSendEmailMessage.Show();
        }

        private Exception mExc;
        private MethodBase mMethod;

        /// <summary>
        /// Messages come first and stack traces second, each numbered from 0 at the outermost
        /// exception. An exception with one inner exception therefore yields two numbered message
        /// entries, then two numbered stack entries.
        /// </summary>
        private void ShowComments()
        {
            // Clearing removes the designer's placeholder text, so the offsets in AppendText start
            // from zero.
            rtbMessage.Clear();
            AppendText("Модуль: ", Color.Green, FontStyle.Italic | FontStyle.Bold);
            AppendText(mMethod.Name + " в " + mMethod.Module.Name, Color.Green, FontStyle.Italic);
            Exception exc = mExc;
            int i = 0;
            while (exc != null)
            {
                AppendText(string.Format("\nИсключение {0}: ", i++), Color.Green, FontStyle.Italic | FontStyle.Bold);
                AppendText(exc.Message, Color.Blue, FontStyle.Italic);
                exc = exc.InnerException;
            }
            exc = mExc;
            i = 0;
            while (exc != null)
            {
                AppendText(string.Format("\nСтек {0}: ", i++), Color.Green, FontStyle.Italic | FontStyle.Bold);
                AppendText(exc.StackTrace, Color.Black, FontStyle.Regular);
                exc = exc.InnerException;
            }
        }

        /// <summary>
        /// Only the newly appended run is colored, because the start offset is read before
        /// appending. With 8 characters already in the box and a 5-character text, the selection
        /// covers 8 to 13. A null text, such as a missing StackTrace, is skipped.
        /// </summary>
        private void AppendText(string text, Color clr, FontStyle fontStyle)
        {
            if ((rtbMessage != null) && (text != null))
            {
                int startPos = rtbMessage.Text.Length;
                rtbMessage.AppendText(text);
                rtbMessage.Select(startPos, text.Length);
                rtbMessage.SelectionColor = clr;
                rtbMessage.SelectionFont = new Font(SystemFonts.DefaultFont, fontStyle);
                rtbMessage.DeselectAll();
            }
        }

        private void FExceptionMessage_Load(object sender, EventArgs e)
        {
            //Отображаем содержимое исключения
            ShowComments();
        }

        #region Events

        /// <summary>
        /// Only a click coming from the send button starts MailTo.
        /// </summary>
        private void OnClick(object sender, EventArgs e)
        {
            if (sender == bSendEmailMessage)
                MailTo(mExc);
        }

        #endregion

        /// <summary>
        /// Отправка отчёта об ошибке через почтовый клиент
        /// </summary>
        private void MailTo(Exception exc)
        {
            // A failure outside the shell retry loop, such as one while building the body, is
            // shown in a message box and does not leave the dialog.
            try
            {
                //Тема сообщения
                string subj = string.Format(CultureInfo.InvariantCulture, "Message about error in {0} {1}\n",
                Application.ProductName,
                Application.ProductVersion);
                //Тело сообщения
                StringBuilder body = new StringBuilder();
                // The invariant culture keeps the timestamp and numbers in one format whatever the
                // user's locale.
                body.AppendFormat(CultureInfo.InvariantCulture, "{0:yyyy.MM.dd - HH:mm:ss zzz}\n", DateTime.Now);
                body.AppendFormat(CultureInfo.InvariantCulture, "{0}\n", Environment.OSVersion.VersionString);
                body.AppendFormat(CultureInfo.InvariantCulture, "Processors: {0}\n", Environment.ProcessorCount);
                body.AppendFormat(CultureInfo.InvariantCulture, ".Net Framework {0}\n", Environment.Version);
                body.AppendFormat(CultureInfo.InvariantCulture, "AppSettings in {0}\n", AppOptions.DataDir);
                body.Append(GetExceptionMessage(exc));

                //Преобразуем перевод строки
                body.Replace(Environment.NewLine, "%0A");
                //Получатель сообщения
                string To = "first.developer@support.example;second.developer@support.example";
                //Собираем и преобразуем сообщение (URL-кодирование)
                string cdetails = Uri.EscapeDataString(body.ToString());
                // Only the body is percent-encoded; the recipients and subject are inserted as
                // they are.
                string xdetails = string.Format("mailto:{0}?subject={1}&body={2}", To, subj, cdetails);
                //Пробуем отправить сообщение, обрезая его размер до тех пор, пока не получится (ограничение в Windows на длину mailto)
                int realsize = 2200;
                // Each Win32Exception cuts 100 characters and tries again: attempts run at 2200,
                // 2100 and on down to 1100, twelve in all. Cutting is by characters, so the URI
                // can end inside a line or a %XX escape.
                while (realsize > 1000)
                {
                    string message;
                    if (xdetails.Length > realsize)
                        message = xdetails.Substring(0, realsize);
                    else
                        message = xdetails;
                    try
                    {
                        // A successful shell call returns at once. Only a Win32Exception leads to
                        // a shorter retry; other exceptions go to the outer catch.
                        AppOptions.OpenWithShell(message);
                        return;
                    }
                    catch (Win32Exception)
                    {
                        realsize -= 100;
                    }
                }
                // The loop exits with realsize at exactly 1000 only after every attempt has
                // failed, so this notice covers that case.
                if (realsize == 1000)
                    MessageBox.Show("Ошибка", "Не удалось отправить сообщение", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)//Не удалось запустить почтовый клиент
            {
                MessageBox.Show(ex.Message, "Не удалось отправить сообщение", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Получение подробной информации об исключении
        /// </summary>
        /// <param name="sourceExc">Исключение</param>
        /// <returns></returns>
        private string GetExceptionMessage(Exception sourceExc)
        {
            // Same order as ShowComments: numbered messages first, then numbered stack traces,
            // outermost first.
            StringBuilder sb = new StringBuilder();
            int i = 0;
            Exception currentExc = sourceExc;
            while (currentExc != null)
            {
                sb.AppendFormat("Exc#{0}:\n{1}\n", i++, currentExc.Message);
                currentExc = currentExc.InnerException;
            }
            currentExc = sourceExc;
            i = 0;
            while (currentExc != null)
            {
                sb.AppendFormat("Stack#{0}:\n{1}\n", i++, currentExc.StackTrace);
                currentExc = currentExc.InnerException;
            }
            //Очищаем строки от Russian chars
            string bodytext = sb.ToString();
            // Every non-ASCII character is removed, so Cyrillic text in messages is missing from
            // the report.
            bodytext = Regex.Replace(bodytext, "[^\\u0000-\\u007F]", string.Empty);
            // Each pass turns any two adjacent whitespace characters, including a CR LF pair or a
            // newline followed by indentation, into one space. The loop repeats until no pair is
            // left, so stack-trace lines end up joined by single spaces.
            Regex regex = new Regex(@"\s\s");
            //Избавляемся от двойных пробелов
            while (regex.IsMatch(bodytext))
                bodytext = regex.Replace(bodytext, " ");
            return bodytext;
        }

        /// <summary>
        /// Ответ модального диалога
        /// </summary>
        public object Result
        {
            // The dialog has no answer to return, so Result is always null.
            get { return null; }
        }

        Form IDialogInvoked.Owner
        {
            get { return this.Owner; }
            set { this.Owner = value; }
        }

        DialogResult IDialogInvoked.ShowDialog()
        {
            // The OK button serves as both accept and cancel button, so Enter, Esc or a click on
            // it closes the dialog with DialogResult.OK.
            return base.ShowDialog();
        }
    }
}
