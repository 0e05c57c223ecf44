/*
 * Reads the device serial number on a BackgroundWorker and, once the read completes, asks the user
 * whether to apply it. StartWork queues a command string. mWorkerFunction runs it away from the
 * calling thread and returns either "read serial number <sn>" or an empty string. mWorkCompleted
 * strips that prefix off again and assigns SerialNumber. The worker opens the port only if it was
 * closed and closes it afterwards, so an existing connection is left as it was.
 */
using System;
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
			// RunWorkerAsync throws InvalidOperationException while the worker is still busy, so a
			// second request has to wait until the first one completes.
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
			string valueName = Convert.ToString(e.Argument);
			string result = string.Empty;
			// Чтение серийного номера: подключение при необходимости, запрос, отключение
			if(valueName == "read serial number")
			{
				bool connected = IsConnected;
				try
				{
					// Connect takes mLockSem itself, so it runs before the WaitOne below; with a
					// one-slot semaphore, calling it while holding the lock would block.
					if(connected || (bool)Connect())
					{
						string serialNumber;
						if(mLockSem.WaitOne(5000, false))
						{
							try
							{
							if(mDevice.GetSerialNumber(out serialNumber) == CommandStatus.Ok)
							{
								result = string.Format("{0} {1}", valueName, serialNumber);
							}
							}
							finally
							{
							mLockSem.Release();
							}
						}
					}
				}
				catch(Exception ex)
				{
					EventLogger.Instance.Log(ex);
				}
				finally
				{
					// Disconnect also takes mLockSem, which is why it runs here, after the inner
					// finally has released the lock.
					if(!connected)
					{
						Disconnect();
					}
				}
			}
			e.Result = result;
		}

		/// <summary>
		/// Завершение фоновой операции
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			string result = Convert.ToString(e.Result);
			// An empty result, from a failed read or an unknown command, does not match and no
			// dialog appears; for "read serial number 12345" the dialog offers "12345".
			if(result.StartsWith("read serial number "))
			{
				string sn = result.Replace("read serial number ", "");
				if(MessageBox.Show(mHostWindow.Win, string.Format("Считан серийный номер {0}. Применить?", sn),
				                   "Смена серийного номера", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					SerialNumber = sn;
				}
			}
		}
	}
}
