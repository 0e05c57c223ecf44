/*
 * Keeps a list of points for one line in a single X mode, numeric or date, which is fixed by the
 * constructor or by the first Add. Each Add appends under a lock on the list, trims old points by
 * count or by time window, then raises DataChanged outside the lock. GetMinMax and Draw each work
 * on an array copied under the same lock. Draw takes the ranges from its caller, usually those
 * from GetMinMax, and maps each point into the given rectangle before drawing one polyline.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

namespace MChart2
{
	/// <summary>
	/// Данные для отображения на графике
	/// </summary>
	public class ChartSerie
	{
		private List<ChartPoint> mPoints;
		private Color mLineColor;
		private float mLineWidth;
		private Pen mLinePen;
		private string mLegend;
		private TimeSpan mLimitTime;
		private int mLimitCount;
		/// <summary>
		/// Stays None until the first Add or a typed constructor sets it; after that, an Add of the
		/// other kind stores nothing but still raises DataChanged.
		/// </summary>
		private AxisValueType mTypeX;
		/// <summary>
		/// Only the date Add checks this flag; the numeric Add always trims.
		/// </summary>
		private bool mRegulateCount;
		
		public ChartSerie()
		{
			mPoints = new List<ChartPoint>();
			mLineColor = Color.Black;
			mLineWidth = 1.0f;
			mLinePen = new Pen(mLineColor, mLineWidth);
			mLegend = string.Empty;
			mLimitTime = TimeSpan.FromSeconds(30.0);
			// Zero or one means no count trimming, because Trim only acts on values above one.
			mLimitCount = 0;
			mTypeX = AxisValueType.None;
			mRegulateCount = true;
		}
		
		public ChartSerie(Color lineColor, float lineWidth) : this()
		{
			mLineColor = lineColor;
			mLineWidth = lineWidth;
			mLinePen = new Pen(mLineColor, mLineWidth);
		}
		
		public ChartSerie(Color lineColor, float lineWidth, TimeSpan timeInterval) : this(lineColor, lineWidth)
		{
			mLimitTime = timeInterval;
			mTypeX = AxisValueType.DateTime;
		}
		
		public ChartSerie(Color lineColor, float lineWidth, int count) : this(lineColor, lineWidth)
		{
			mLimitCount = count;
			mTypeX = AxisValueType.Double;
		}
		
		public void Add(double x, double y)
		{
			lock(mPoints)
			{
				if(mTypeX == AxisValueType.None)
				{
					mTypeX = AxisValueType.Double;
				}
				
				if(mTypeX == AxisValueType.Double)
				{
					mPoints.Add(new ChartPoint(x, y));
					// Trim is called while the lock is held, since it removes items from the
					// shared list.
					Trim();
				}
			}
			CallDataChanged();
		}
		
		public void Add(DateTime x, double y)
		{
			lock(mPoints)
			{
				if(mTypeX == AxisValueType.None)
				{
					mTypeX = AxisValueType.DateTime;
				}
				if(mTypeX == AxisValueType.DateTime)
				{
					mPoints.Add(new ChartPoint(x, y));
					if(mRegulateCount)
						Trim();
				}
			}
			CallDataChanged();
		}
		
		/// <summary>
		/// Expects the caller to hold the lock. In numeric mode it keeps the newest LimitCount
		/// points: 105 points with a limit of 100 removes the first 5. In date mode it removes
		/// points from the front only, stopping at the first point inside the window.
		/// </summary>
		private void Trim()
		{
			if(mPoints.Count > 0)
			{
				switch(mTypeX)
				{
					case AxisValueType.Double:
						if(mLimitCount > 1)
						{
							int n = mPoints.Count - mLimitCount;
							if(n < 0) n = 0;
							mPoints.RemoveRange(0, n);
						}
						break;
						
					case AxisValueType.DateTime:
						//если велчина области по Х измеряется в секундах
						DateTime end = DateTime.Now;
						// The window is measured back from the wall clock, not from the newest
						// point: with 30 seconds, any leading point older than 30 seconds before
						// now is removed.
						DateTime start = end.Subtract(mLimitTime);
						while(mPoints.Count > 0 && mPoints[0].Xdate < start)
							mPoints.RemoveAt(0);
						break;
				}
			}
		}
		
		public void Clear()
		{
			lock(mPoints)
			{
				mPoints.Clear();
			}
			CallDataChanged();
		}
		
		public string Legend
		{
			get{return mLegend;}
			set{mLegend = value;}
		}
		
		public Color Color
		{
			get{return mLineColor;}
			set
			{
				mLineColor = value;
				mLinePen = new Pen(mLineColor, mLineWidth);
			}
		}
		
		public float Width
		{
			get{return mLineWidth;}
			set
			{
				mLineWidth = value;
				mLinePen = new Pen(mLineColor, mLineWidth);
			}
		}
		
		public TimeSpan LimitTime
		{
			get{return mLimitTime;}
			set
			{
				mLimitTime = value;
			}
		}
		
		public bool RegulateCount
		{
			get{return mRegulateCount;}
			set{mRegulateCount = value;}
		}
		
		public int LimitCount
		{
			get{return mLimitCount;}
			set
			{
				mLimitCount = value;
			}
		}

		/// <summary>
		/// Returns the internal list itself, so reads and writes through it are not covered by the
		/// lock.
		/// </summary>
		public List<ChartPoint> Values
		{
			get{return mPoints;}
		}
		
		/// <summary>
		/// Определение пределных значений графика
		/// </summary>
		public bool GetMinMax(out double minX, out double maxX,
		                      out double minY, out double maxY)
		{
			// With fewer than two points the ranges stay 0 to 1 and the result is false.
			bool result;
			minX = 0.0;
			maxX = 1.0;
			minY = 0.0;
			maxY = 1.0;
			
			result = false;
			ChartPoint[] v;
			lock(mPoints)
			{
				v = mPoints.ToArray();
			}
			
			// находим максимумы и минимумы значений
			if(v.Length > 1)
			{
				switch(mTypeX)
				{
					case AxisValueType.Double:
						minX = maxX = v[0].Xdouble;
						minY = maxY = v[0].Y;
						foreach (ChartPoint p in v)
						{
							minX = Math.Min(minX, p.Xdouble);
							maxX = Math.Max(maxX, p.Xdouble);
							minY = Math.Min(minY, p.Y);
							maxY = Math.Max(maxY, p.Y);
						}
						break;
						
					case AxisValueType.DateTime:
						// Date X is compared as ticks stored in a double; Draw uses the same
						// ticks, and AxisDateTime converts axis values back into ticks.
						minX = maxX = v[0].Xdate.Ticks;
						minY = maxY = v[0].Y;
						foreach (ChartPoint p in v)
						{
							minX = Math.Min(minX, p.Xdate.Ticks);
							maxX = Math.Max(maxX, p.Xdate.Ticks);
							minY = Math.Min(minY, p.Y);
							maxY = Math.Max(maxY, p.Y);
						}
						break;
				}
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Вызвается при добавлении значений для отображения
		/// </summary>
		public event EventHandler DataChanged;
		private void CallDataChanged()
		{
			// The handler is copied first so that an unsubscribe between the null check and the
			// call cannot leave a null delegate.
			EventHandler handler = DataChanged;
			if(handler != null)
				handler(this, EventArgs.Empty);
		}

		/// <summary>
		/// Рисование графика
		/// </summary>
		public void Draw(Graphics gr, ref RectangleF area,
		                 RectangleF rect, double minX, double maxX,
		                 double minY, double maxY)
		{
			List<PointF> mPixPositions = new List<PointF>();
			try
			{
				//если есть хоть 1 бит информации для отображения
				if(mTypeX != AxisValueType.None) 
				{
					if(mPoints.Count > 1)
					{
						ChartPoint[] v;
						lock(mPoints)
						{
							v = mPoints.ToArray();
						}
						// подстраховка от изображения слишком маленького и 
						// неотличимого отрезка
						if (Math.Abs(maxY - minY) < Single.Epsilon)
						{
							// A flat range would make the divisor zero; all Y equal to 5 becomes
							// 4.5 to 5.5 and the line sits mid-height. Only the local parameter
							// copies change.
							maxY += 0.5;
							minY -= 0.5;
						}
						if ( Math.Abs( maxX - minX) < Single.Epsilon)
						{
							maxX += 0.5;
							minX -= 0.5;
						}
	
						foreach (ChartPoint t in v)
						{
							// Считаем координаты точек в пикселах
							double x = 0.0, y = 0.0;
							switch(mTypeX)
							{
								case AxisValueType.Double:
									// With minX 0, maxX 10, width 200 and left 50, X 5 maps to
									// 150.
									x = (t.Xdouble - minX) / (maxX - minX) * rect.Width + rect.Left;
									break;
								case AxisValueType.DateTime:
									x = (t.Xdate.Ticks - minX) / (maxX - minX) * rect.Width + rect.Left;
									break;
							}			
							// Screen Y grows downward, so minY maps to rect.Bottom and maxY maps
							// to rect.Top.
							y = (t.Y - minY) / (maxY - minY) * rect.Height * -1.0 + rect.Bottom;
	
							// Если фатальные ошибки, то точку игнорируем
							if (!Double.IsNaN(y) && !Double.IsInfinity(y) &&
							    !Double.IsNaN(x) && !Double.IsInfinity(x))
							{
								mPixPositions.Add(new PointF(Convert.ToSingle(x), Convert.ToSingle(y)));
							}
						}
						// Рисуем
						gr.DrawLines(mLinePen, mPixPositions.ToArray() );
						mPixPositions.Clear();
					}
				}
			}
			catch
			{
			}
		}
	}
}
