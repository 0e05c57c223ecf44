using System.ComponentModel;
using System.Windows.Forms;


using ServiceApplication.Types;
using ServiceApplication.Devices.m530.Classes;
using ServiceApplication.Devices.m530.Classes.Options;
using ServiceApplication.Devices.m530.Driver;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.m530.Properties;
using ServiceApplication.Core.Logger;

namespace ServiceApplication.Devices.m530
{
	partial class Selroren530
	{
		/// <summary>
		/// Запуск фоновой операции
		/// </summary>
		/// <param name="value"></param>
		private void StartWork(string value)
		{
			// RunWorkerAsync throws InvalidOperationException if the worker is already busy; the
			// setter that starts it catches and logs that.
			mWorker.RunWorkerAsync(value);
			mThing = value;
		}

		/// <summary>
		/// Фоновая операция
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mWorkerFunction(object sender, DoWorkEventArgs e)
		{
		}

		/// <summary>
		/// Завершение фоновой операции
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
		}
	}
}
