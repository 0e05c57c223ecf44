/*
 * Lets the user set a virtual roulette's distance and an instability percentage through paired
 * track bars and numeric boxes, while a 250 ms timer jitters the shown distance around the chosen
 * value. Every control event and each timer tick go to OnValueChanged, which branches on the
 * sender. SetupDistance copies the device's range into both distance controls. TopMost and
 * instability live in the saved options container, and instability is written back only when a
 * close is not cancelled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using sys_lib = System;

using his_cl = ServiceApplication.Core.CustomForm;
using his_lib = ServiceApplication.Types;
using his_lib_saved = ServiceApplication.Core.SavedContainer<ServiceApplication.Devices.Roulette.Classes.Options>;

namespace ServiceApplication.Devices.Roulette.Forms
{
   [System.ComponentModel.ToolboxItem(false)]
   public partial class FormVirtualMeter : his_cl
   {
      VirtualRoulette mLibObject;
      double mDistanceMax = 100;
      double mDistanceMin = 100;
      double mDistance;
      /// <summary>
      /// Distance chosen by the user; each tick adds noise to this base, not to the jittered
      /// mDistance, so noise does not accumulate.
      /// </summary>
      double mDistanceOrig;
      sys_lib::Random mRand;
      /// <summary>
      /// True only while a timer tick writes the track bars, so the handler can tell those writes
      /// from user edits.
      /// </summary>
      bool mChangeByInstability;
      double mInstabilty;

      #region Инициализация

      public FormVirtualMeter(VirtualRoulette libObject)
      {
         this.InitializeComponent();

         mLibObject = libObject;

         rtbDistanceValue.TextNeed += new EventHandler<his_lib.TextNeedEventArgs>(rtbDistanceValue_TextNeed);
         cbTop.Checked = his_lib_saved.Instance.TopMost;

         mInstabilty = his_lib_saved.Instance.Instability;
         rtbInstability.Value = mInstabilty;

         mRand = new sys_lib::Random();
         mChangeByInstability = false;
         timerInstability.Start();

         // Start colour is the end colour at alpha 25 of 255, a faint tint of it.
         rtbDistanceValue.ColorStart = System.Drawing.Color.FromArgb(25, rtbDistanceValue.ColorEnd);
         rtbInstability.ColorStart = System.Drawing.Color.FromArgb(25, rtbInstability.ColorEnd);
      }

      /// <summary>
      /// Вывод текущего значения дистанции
      /// </summary>
      private void rtbDistanceValue_TextNeed(object sender, his_lib.TextNeedEventArgs e)
      {
         if (sender == rtbDistanceValue)
         {
            // For example, mDistance 12.34567 is shown as 12.346 followed by the metres unit text.
            string state = string.Format("{0} {1}",
               sys_lib::Math.Round(mDistance, 3),
               his_lib::GlobalEnumConverter.Conv(typeof(his_lib.HartUnits)).ConvertToString(his_lib.HartUnits.meters));
            e.Text = state;
         }
      }

      public double Distance
      {
         get
         {
            return mDistance;
         }
         set
         {
            mDistance = value;
         }
      }

      /// <summary>
      /// Нестабильность, % (сохраняется прибором при выгрузке)
      /// </summary>
      public double Instability
      {
         get
         {
            return mInstabilty;
         }
      }

      #endregion

      #region Действия с формой

      /// <summary>
      /// Отмена закрытия формы
      /// </summary>
      private void FormVirtualControl_FormClosing(object sender, FormClosingEventArgs e)
      {
         // A user close is cancelled, so only other close reasons reach the timer stop and the
         // save below.
         if (e.CloseReason == CloseReason.UserClosing)
         {
            e.Cancel = true;
            return;
         }

         timerInstability.Stop();

         his_lib_saved.Instance.Instability = mInstabilty;
      }

      #endregion

      #region Работа с объектами

      /// <summary>
      /// Измненение параметров
      /// </summary>
      private void OnValueChanged(object sender, sys_lib::EventArgs e)
      {
         if (sender == rtbDistanceValue)
         {
            // mDistance follows every bar change, including jitter; the base and the numeric box
            // change only on user edits.
            mDistance = rtbDistanceValue.Value;
            if (!mChangeByInstability)
            {
               mDistanceOrig = mDistance;
               numDistanceValue.Value = Convert.ToDecimal(mDistanceOrig);
            }
         }
         if (sender == numDistanceValue)
         {
            // Only the base changes here; the next tick moves the track bar to it.
            mDistanceOrig = Convert.ToDouble(numDistanceValue.Value);
         }
         if (sender == cbTop)
         {
            his_lib_saved.Instance.TopMost = cbTop.Checked;
            this.TopMost = cbTop.Checked;
         }
         if (sender == rtbInstability && !mChangeByInstability)
         {
            mInstabilty = rtbInstability.Value;
            numInstabilityValue.Value = Convert.ToDecimal(mInstabilty);
         }
         if (sender == numInstabilityValue)
         {
            mInstabilty = Convert.ToDouble(numInstabilityValue.Value);
         }
         if (sender == timerInstability)
         {
            mChangeByInstability = true;
            // NextDouble is in [0,1), so with instability 0.1 and range 0..100 the offset is at
            // most 0.5 * 0.1 * 0.01 * 100 = 0.05, a total spread of 0.1% of the range.
            double rand = (mRand.NextDouble() - 0.5) * mInstabilty * 0.01;
            rtbDistanceValue.Value = mDistanceOrig + rand * (rtbDistanceValue.Maximum - rtbDistanceValue.Minimum);
            // Pushes numeric-box edits into the track bar; the flag stops this write from echoing
            // back.
            rtbInstability.Value = mInstabilty;
            mChangeByInstability = false;
         }
      }

      /// <summary>
      /// Преобразование из процентов в дистанцию
      /// </summary>
      private double GetDistanceFromPercent(double percent, double max, double min)
      {
         // Maps 0..100 percent linearly onto the field limits, e.g. min 2, max 12, percent 30
         // gives 10 * 30 / 100 + 2 = 5.
         return ((mDistanceMax - mDistanceMin) * percent / 100) + mDistanceMin;
      }

      /// <summary>
      /// Расчет пределов дистанции рулетки по параметрам
      /// </summary>
      public void SetupDistance()
      {
         // предельные значения дистанции
         mDistanceMax = mLibObject.Dmeas.URV;
         mDistanceMin = mLibObject.Dmeas.LRV;

         // Both distance controls get the same limits, so the bar and the box accept the same
         // range.
         rtbDistanceValue.Maximum = mDistanceMax;
         rtbDistanceValue.Minimum = mDistanceMin;
         numDistanceValue.Maximum = Convert.ToDecimal(mDistanceMax);
         numDistanceValue.Minimum = Convert.ToDecimal(mDistanceMin);
      }
      #endregion
   }
}
