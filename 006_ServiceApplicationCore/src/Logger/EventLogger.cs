/*
 * Reports exceptions in two steps. Log first shows an error dialog for the exception and the
 * method it came from, then appends a text entry to exceptions.log in the application data folder.
 * The dialog goes through the host window's dialog invoker once SetHostWindow has supplied one,
 * and is shown directly as a modal form otherwise. One shared instance is reached through
 * Instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.Core.Logger
{
	/// <summary>
	/// Обработчик исключений.
	/// </summary>
	public class EventLogger
	{
		#region FIELDS
		/// <summary>
		/// Set through SetHostWindow; while it is null, ShowMessage opens the viewer form itself.
		/// </summary>
		private IHostWindow mHostWindow = null;
		#endregion


		#region CONSTRUCTORS
		protected EventLogger()
		{
            mHostWindow = null;
		}
		#endregion


		#region PROPERTIES
		/// <summary>
		/// Текущий экземпляр обработчика исключений системы.
		/// </summary>
		public static EventLogger Instance
		{
			get
			{
				return EventLoggerCreator.Instance;
			}
		}
		#endregion


		#region METHODS
		/// <summary>
		/// Посылает сообщение об ошибке.
		/// </summary>
		/// <param name="exception">Исключение, возникшее в программе.</param>
		public void Log(Exception exception)
		{
            StackTrace stackTrace = new StackTrace(exception, true);
			// Frame 0 is the deepest frame, where the exception was raised.
			// An exception that was never thrown has no frames: the caller of Log stands for it.
			MethodBase method = (stackTrace.GetFrame(0) ?? new StackTrace(1).GetFrame(0)).GetMethod();
			// The dialog comes first. When it is shown modally without a host window, the log
			// entry is written only after the dialog is closed.
			ShowMessage(method, exception);

			StringBuilder result = new StringBuilder();
			// Each entry starts with a line of 80 dashes, followed by the time, the method, the
			// messages and the traces.
			result.Append('-', 80);
			result.Append(Environment.NewLine);
            result.AppendFormat("{0:yyyy.MM.dd - HH:mm:ss}{1}", DateTime.Now, Environment.NewLine);
            result.AppendFormat("Method: {0}{1}", method.Name, Environment.NewLine);
            result.AppendFormat("Message:{0}", Environment.NewLine);
			AppendExcMessages(exception, result);
			AppendStackTrace(exception, result);
            // The folder is created when missing, because StreamWriter does not create
            // directories.
            String filename = Path.Combine(AppOptions.DataDir, "exceptions.log");

            if ( !Directory.Exists(Path.GetDirectoryName(filename)) )
            {
                Directory.CreateDirectory(Path.GetDirectoryName(filename));
            }

            AppendString(filename, result.ToString());
		}

        /// <summary>
        /// Устанавливает значение окна приложения в качестве базового для отображения диалогов ошибок.
        /// </summary>
        /// <param name="value"></param>
        public void SetHostWindow(IHostWindow value)
        {
            mHostWindow = value;
        }
        #endregion


		#region PRIVATE FUNCTIONS
		/// <summary>
		/// Walks the InnerException chain, numbering from the outermost: an exception with one
		/// inner exception yields Exception 0 and Exception 1 lines. AppendStackTrace numbers
		/// traces the same way.
		/// </summary>
		private static void AppendExcMessages(Exception exception, StringBuilder result)
		{
			int i = 0;
			while ( exception != null )
			{
                result.AppendFormat("Exception {0}: {1}{2}", i++, exception.Message, Environment.NewLine);
				exception = exception.InnerException;
			}
		}

		private static void AppendStackTrace(Exception exception, StringBuilder result)
		{
            result.AppendFormat("Stack:{0}", Environment.NewLine);
			int i = 0;
			while ( exception != null )
			{
                result.AppendFormat("Trace {0}: {1}{2}", i++,  exception.StackTrace, Environment.NewLine);
				exception = exception.InnerException;
			}
		}

		private void AppendString(String filename, String message)
		{
			// Opens in append mode, creating the file if needed, and writes UTF-16 text.
			using ( TextWriter result = new StreamWriter(filename, true, Encoding.Unicode) )
			{
				result.Write(message);
				result.Flush();
			}
		}

		private void ShowMessage(MethodBase method, Exception exc)
		{
			FExceptionViewerQuery query = new FExceptionViewerQuery(method, exc);

			if ( mHostWindow == null )
			{
				using ( FExceptionViewer viewer = new FExceptionViewer(query) )
				{
					viewer.ShowDialog();
				}
			}
			else
			{
                Object _dummy;
                // The dialog result is not used.
                mHostWindow.DialogInvoker.ShowDialog(typeof(FExceptionViewer), query, out _dummy);
			}
		}
		#endregion



		#region CREATOR CLASS
		/// <summary>
		/// Same single-instance pattern as Database: the static initializer builds the one
		/// EventLogger.
		/// </summary>
		private sealed class EventLoggerCreator
		{
            private static readonly EventLogger mInstance = new EventLogger();


			public static EventLogger Instance
			{
				get
				{
					return mInstance;
				}
			}
		}
		#endregion
	}
}
