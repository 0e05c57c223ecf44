namespace ServiceApplication.Types
{
	/// <summary>
	/// Экспоненциальное скользящее среднее с весом нового значения 2^-Log2n
	/// (сглаживание показаний SubValue, Log2n - демпфирование).
	/// </summary>
	public class WeightAverage
	{
		private int mLog2n;

		private double mAverage;

		private bool mEmpty;

		public WeightAverage ()
		{
			mLog2n = 0;
			Init ();
		}

		/// <summary>
		/// Двоичный логарифм числа усредняемых значений.
		/// </summary>
		public int Log2n
		{
			get { return mLog2n; }
			set { mLog2n = value; }
		}

		/// <summary>
		/// Сброс накопленного среднего: следующее значение принимается как есть.
		/// </summary>
		public void Init ()
		{
			mAverage = 0;
			mEmpty = true;
		}

		/// <summary>
		/// Добавляет значение и возвращает новое среднее.
		/// </summary>
		public double GetNext (double value)
		{
			if (mEmpty)
			{
				mAverage = value;
				mEmpty = false;
			}
			else
			{
				mAverage += (value - mAverage) / (1 << mLog2n);
			}
			return mAverage;
		}
	}
}
