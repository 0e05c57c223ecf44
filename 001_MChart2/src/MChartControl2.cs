/*
 * A Windows Forms control that plots a list of series inside its padded client area, with an
 * optional title, legend, grid and two axes. OnPaint passes one rectangle by ref through the
 * title, legend, axes, grid and series in that order, and each part can shrink it for the parts
 * after it. Series added through AddSerie cause a repaint when their data changes. The axis type
 * setters swap each axis between double and date-time objects, or remove it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace MChart2
{
	[ToolboxItem(true)]
	[ToolboxItemFilter("System.Windows.Forms")]
	[ToolboxBitmap(typeof(MChartControl2))]
	[Description("Draws graphic.")]
	public class MChartControl2 : UserControl
	{
		private IContainer		components;

		List<ChartSerie>		mSeries;

		Legend					mLegend;
		bool					mShowLegend;
		Grid					mGrid;

		AxisBase				mAxisX;
		AxisBase				mAxisY;
		AxisValueType			mAxisTypeX;
		AxisValueType			mAxisTypeY;

		Title					mTitle;


		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose( );
			}

			base.Dispose( disposing );
		}

		private void InitializeComponent( )
		{
			this.SuspendLayout( );
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Name = "MChart2";
			this.ResumeLayout( false );

		}

		public MChartControl2( )
		{
			InitializeComponent( );

			// Double buffering stops flicker, and ResizeRedraw repaints the whole chart after any
			// resize. Transparent back colour support is needed because InitializeComponent sets
			// the back colour to Transparent.
			this.SetStyle( ControlStyles.AllPaintingInWmPaint, true );
			this.SetStyle( ControlStyles.ContainerControl, false );
			this.SetStyle( ControlStyles.Opaque, false );
			this.SetStyle( ControlStyles.OptimizedDoubleBuffer, true );
			this.SetStyle( ControlStyles.ResizeRedraw, true );
			this.SetStyle( ControlStyles.SupportsTransparentBackColor, true );

			mSeries				= new List<ChartSerie>( );

			// The legend gets the same list instance, so it also sees series added later.
			mLegend				= new Legend( mSeries );
			mLegend.Orientation	= Orientation.Vertical;
			mShowLegend			= false;

			mGrid				= new Grid( );

			this.Padding		= new Padding( 5 );

			mAxisX				= new AxisDouble( );
			mAxisX.Alignment	= AxisAlignment.Bottom;
			mAxisTypeX			= AxisValueType.Double;
			mAxisY				= new AxisDouble( );
			mAxisY.Alignment	= AxisAlignment.Left;
			mAxisTypeY			= AxisValueType.Double;

			mTitle				= new Title( );
		}


		/// <summary>
		/// This returns the live list. A serie added straight to it is drawn, but nothing
		/// subscribes to its DataChanged event, so its changes do not trigger a repaint.
		/// </summary>
		public List<ChartSerie>	Series
		{
			get
			{
				return mSeries;
			}
		}


		public void	AddSerie( ChartSerie serie )
		{
			mSeries.Add( serie );
			// There is no duplicate check, so adding a serie twice draws it twice and subscribes
			// its handler twice.
			serie.DataChanged += new EventHandler( serie_DataChanged );
		}


		public AxisValueType AxisTypeX
		{
			get
			{
				return mAxisTypeX;
			}
			set
			{
				mAxisTypeX			= value;
				
				// The current axis, possibly null, is kept and handed to the constructor of its
				// replacement.
				AxisBase	tmp		= mAxisX;
				switch( mAxisTypeX )
				{
					case AxisValueType.DateTime:
						{
							// The axis is replaced only when its value type differs, so setting
							// the same type again keeps the existing axis object.
							if( mAxisX == null || mAxisX.ValueType != AxisValueType.DateTime )
								mAxisX		= new AxisDateTime( tmp );
						}
						break;
					case AxisValueType.Double:
					// Any value that is not listed falls through to a double axis.
					default:
						{
							if( mAxisX == null || mAxisX.ValueType != AxisValueType.Double )
								mAxisX		= new AxisDouble( tmp );
						}
						break;
					case AxisValueType.None:
						{
							// With no axis object, OnPaint skips both correcting and drawing this
							// axis.
							if( mAxisX != null )
								mAxisX		= null;
						}
						break;
				}
			}
		}
		public AxisValueType AxisTypeY
		{
			get
			{
				return mAxisTypeY;
			}
			set
			{
				mAxisTypeY			= value;
				
				AxisBase	tmp		= mAxisY;
				switch( mAxisTypeY )
				{
					case AxisValueType.DateTime:
						{
							if( mAxisY == null || mAxisY.ValueType != AxisValueType.DateTime )
								mAxisY		= new AxisDateTime( tmp );
						}
						break;
					case AxisValueType.Double:
					default:
						{
							if( mAxisY == null || mAxisY.ValueType != AxisValueType.Double )
								mAxisY		= new AxisDouble( tmp );
						}
						break;
					case AxisValueType.None:	
						{
							if( mAxisY != null )
								mAxisY		= null;
						}
						break;
				}
			}
		}


		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.InterpolationMode			= InterpolationMode.HighQualityBicubic;
			e.Graphics.SmoothingMode				= SmoothingMode.AntiAlias;
			e.Graphics.TextRenderingHint			= System.Drawing.Text.TextRenderingHint.AntiAlias;

			RectangleF	rect						= this.ClientRectangle;
			// Padding.Size holds the horizontal and vertical totals. With Padding(5) that gives 10
			// by 10, so each side moves in by 10 pixels.
			rect.Inflate( -this.Padding.Size.Width, -this.Padding.Size.Height );
			
			if( mTitle != null )
				mTitle.Draw( e.Graphics, ref rect );

			// This copy is taken after the title has drawn and before the legend, and the legend
			// uses it as its reference area.
			RectangleF plotAerea									= rect;
			if( rect.Width > 0 && rect.Height > 0 )
			{
				// The bounds start at opposite extremes so the first reported serie overwrites
				// them. If no serie reports bounds, the axes are skipped, but the series are still
				// drawn with these extreme values.
				double	minX										= double.MaxValue;
				double	maxX										= double.MinValue;
				double	minY										= double.MaxValue;
				double	maxY										= double.MinValue;
				bool	calculatedBounds							= false;
				foreach( ChartSerie	serie in mSeries )
				{
					double	serieMinX								= 0.0;
					double	serieMaxX								= 1.0;
					double	serieMinY								= 0.0;
					double	serieMaxY								= 1.0;
					if( serie.GetMinMax( out serieMinX, out serieMaxX, out serieMinY, out serieMaxY ) == true )
					{
						minX										= Math.Min( minX, serieMinX );
						maxX										= Math.Max( maxX, serieMaxX );
						minY										= Math.Min( minY, serieMinY );
						maxY										= Math.Max( maxY, serieMaxY );
						calculatedBounds							= true;
					}
				}

				if( mShowLegend == true )
					mLegend.Draw( e.Graphics, ref rect, plotAerea );

				if( calculatedBounds == true )
				{
					// Both axes correct the rectangle before either one draws, so each axis draws
					// against the final plot area.
					if( mAxisX != null )
						mAxisX.CorrectRectangle( e.Graphics, ref rect, rect, minX, maxX, minY, maxY );
					if( mAxisY != null )
						mAxisY.CorrectRectangle( e.Graphics, ref rect, rect, minX, maxX, minY, maxY );

					if( mAxisX != null )
						mAxisX.Draw( e.Graphics, ref rect, rect, minX, maxX, minY, maxY );
					if( mAxisY != null )
						mAxisY.Draw( e.Graphics, ref rect, rect, minX, maxX, minY, maxY );
				}

				if( mGrid != null )
					mGrid.Draw( e.Graphics, ref rect, rect );

				DrawSeries( e.Graphics, ref rect, minX, maxX, minY, maxY );
			}
		}

		private void serie_DataChanged(object sender, EventArgs e)
		{
			// A hidden control is not invalidated.
			if( Visible == true )
				Invalidate( );
		}

		private void DrawSeries( Graphics graphics, ref RectangleF area, double minX, double maxX, double minY, double maxY )
		{
			// The snapshot gives every serie the same reference area, even if an earlier serie
			// shrinks the area by ref.
			RectangleF	refArea	= area;
			foreach( ChartSerie	serie in mSeries )
			{
				serie.Draw( graphics, ref area, refArea, minX, maxX, minY, maxY );
			}
		}


		private void DrawLegend( Graphics graphics, ref RectangleF area )
		{
			if( mLegend != null )
			{
				RectangleF	refArea	= area;
				mLegend.Draw( graphics, ref area, refArea );
			}
		}


		public AxisBase AxisX
		{
			get
			{
				return mAxisX;
			}
		}
		public	AxisBase AxisY
		{
			get
			{
				return mAxisY;
			}
		}


		public	bool	ShowLegend
		{
			get
			{
				return mShowLegend;
			}
			set
			{
				mShowLegend		= value;
			}
		}


		public	Title	Title
		{
			get
			{
				return mTitle;
			}
		}
	}
}
