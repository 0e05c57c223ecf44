/*
 * Shows a live picture of the device's 240x320 one-bit screen, keeps timed snapshots of it, and
 * passes left-button presses and drags on the picture to the device as screen coordinates. The
 * ThreadWorker gets ReadScreen as its idle method with a sleep time of 50. ReadScreen asks the
 * driver for a screenshot, copies it into a bool grid and queues the drawing through
 * EnqueueSyncMethod. Three flags are shared between ReadScreen and the UI handlers. mUpdated holds
 * back new reads until the last frame is drawn, mNeedRefresh pauses reading while a stored
 * snapshot is shown, and mNeedStore adds the next frame to the list. Mouse handlers queue SetXY
 * requests through EnqueueAsyncMethod.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Core;
using ServiceApplication.Devices.m520.InternalControls.Menu;
using ServiceApplication.Devices.m520.Driver;
using ServiceApplication.Devices.m520.Classes;
using ServiceApplication.Devices.m520.Properties;
using ServiceApplication.Devices.m520.Classes.Options;

namespace ServiceApplication.Devices.m520.InternalControls.Remote
{
	[ToolboxItem( false )]
	public class ControlRemote : UserControl, ILibraryInterfacePart
	{
		private System.ComponentModel.IContainer components;
		private Selroren520 mLibObject;
		/// <summary>
		/// Runs ReadScreen repeatedly and carries the SetXY requests; it is disposed in
		/// BeforeDisposing.
		/// </summary>
		private ThreadWorker mWorker;
		/// <summary>
		/// True from the moment a frame is read until its drawing lambda has run, so no second read
		/// starts while a frame waits to be drawn.
		/// </summary>
		private bool mUpdated;
		private int mProgressCounter;
		/// <summary>
		/// True between a left-button press on the picture and its left-button release; it keeps
		/// down and up events paired.
		/// </summary>
		private bool mPressed;
		/// <summary>
		/// Device coordinates of the last point sent while dragging, used to throttle move
		/// requests.
		/// </summary>
		private int mLastX;
		private int mLastY;
		/// <summary>
		/// False while a stored snapshot is shown, so live frames do not overwrite it.
		/// </summary>
		private bool mNeedRefresh;
		/// <summary>
		/// Set by the Read button and cleared by the first frame read after it, so each click
		/// stores exactly one snapshot.
		/// </summary>
		private bool mNeedStore;

		protected override void Dispose( bool disposing )
		{
			// The worker is disposed first, so polling stops whether Dispose is called with
			// disposing true or false.
			BeforeDisposing();
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.listBoxImages = new System.Windows.Forms.ListBox();
			this.bRead = new System.Windows.Forms.Button();
			this.bSave = new System.Windows.Forms.Button();
			this.pictureBoxRemoteScreen = new System.Windows.Forms.PictureBox();
			this.bDelete = new System.Windows.Forms.Button();
			this.bPixelColor = new System.Windows.Forms.Button();
			this.bBackgroundColor = new System.Windows.Forms.Button();
			this.bCopy = new System.Windows.Forms.Button();
			this.pictureBoxProgress1 = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxRemoteScreen)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxProgress1)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGridViewTextBoxColumn1
			// 
			this.dataGridViewTextBoxColumn1.HeaderText = "Значение";
			this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
			// 
			// dataGridViewTextBoxColumn2
			// 
			this.dataGridViewTextBoxColumn2.HeaderText = "Уставки";
			this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
			// 
			// dataGridViewTextBoxColumn3
			// 
			dataGridViewCellStyle1.Format = "yyyy.MM.dd HH:mm:ss";
			dataGridViewCellStyle1.NullValue = null;
			this.dataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle1;
			this.dataGridViewTextBoxColumn3.HeaderText = "Время";
			this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
			this.dataGridViewTextBoxColumn3.ReadOnly = true;
			// 
			// dataGridViewTextBoxColumn5
			// 
			dataGridViewCellStyle2.Format = "F8";
			dataGridViewCellStyle2.NullValue = null;
			this.dataGridViewTextBoxColumn5.DefaultCellStyle = dataGridViewCellStyle2;
			this.dataGridViewTextBoxColumn5.HeaderText = "Зафиксированные измерения";
			this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
			this.dataGridViewTextBoxColumn5.ReadOnly = true;
			// 
			// dataGridViewTextBoxColumn4
			// 
			dataGridViewCellStyle3.Format = "N5";
			dataGridViewCellStyle3.NullValue = null;
			this.dataGridViewTextBoxColumn4.DefaultCellStyle = dataGridViewCellStyle3;
			this.dataGridViewTextBoxColumn4.HeaderText = "Диапазон";
			this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
			this.dataGridViewTextBoxColumn4.ReadOnly = true;
			// 
			// dataGridViewTextBoxColumn6
			// 
			this.dataGridViewTextBoxColumn6.HeaderText = "Уставки";
			this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
			this.dataGridViewTextBoxColumn6.ReadOnly = true;
			this.dataGridViewTextBoxColumn6.Width = 104;
			// 
			// listBoxImages
			// 
			this.listBoxImages.FormattingEnabled = true;
			this.listBoxImages.IntegralHeight = false;
			this.listBoxImages.Location = new System.Drawing.Point(350, 0);
			this.listBoxImages.Name = "listBoxImages";
			this.listBoxImages.Size = new System.Drawing.Size(224, 343);
			this.listBoxImages.TabIndex = 0;
			this.listBoxImages.SelectedIndexChanged += new System.EventHandler(this.listBoxImages_SelectedIndexChanged);
			// 
			// bRead
			// 
			this.bRead.Location = new System.Drawing.Point(269, 3);
			this.bRead.Name = "bRead";
			this.bRead.Size = new System.Drawing.Size(75, 23);
			this.bRead.TabIndex = 1;
			this.bRead.Text = "Считать >>";
			this.bRead.UseVisualStyleBackColor = true;
			this.bRead.Click += new System.EventHandler(this.bRead_Click);
			// 
			// bSave
			// 
			this.bSave.Location = new System.Drawing.Point(580, 32);
			this.bSave.Name = "bSave";
			this.bSave.Size = new System.Drawing.Size(75, 23);
			this.bSave.TabIndex = 2;
			this.bSave.Text = "Сохранить...";
			this.bSave.UseVisualStyleBackColor = true;
			this.bSave.Click += new System.EventHandler(this.bSave_Click);
			// 
			// pictureBoxRemoteScreen
			// 
			this.pictureBoxRemoteScreen.Location = new System.Drawing.Point(3, 3);
			this.pictureBoxRemoteScreen.Name = "pictureBoxRemoteScreen";
			this.pictureBoxRemoteScreen.Size = new System.Drawing.Size(260, 340);
			this.pictureBoxRemoteScreen.TabIndex = 3;
			this.pictureBoxRemoteScreen.TabStop = false;
			this.pictureBoxRemoteScreen.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxPreview_MouseDown);
			this.pictureBoxRemoteScreen.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBoxPreview_MouseMove);
			this.pictureBoxRemoteScreen.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBoxPreview_MouseUp);
			// 
			// bDelete
			// 
			this.bDelete.Location = new System.Drawing.Point(580, 61);
			this.bDelete.Name = "bDelete";
			this.bDelete.Size = new System.Drawing.Size(75, 23);
			this.bDelete.TabIndex = 2;
			this.bDelete.Text = "Удалить";
			this.bDelete.UseVisualStyleBackColor = true;
			this.bDelete.Click += new System.EventHandler(this.bDelete_Click);
			// 
			// bPixelColor
			// 
			this.bPixelColor.Location = new System.Drawing.Point(107, 349);
			this.bPixelColor.Name = "bPixelColor";
			this.bPixelColor.Size = new System.Drawing.Size(75, 23);
			this.bPixelColor.TabIndex = 4;
			this.bPixelColor.Text = "Точка";
			this.bPixelColor.UseVisualStyleBackColor = true;
			this.bPixelColor.Click += new System.EventHandler(this.bPixelColor_Click);
			// 
			// bBackgroundColor
			// 
			this.bBackgroundColor.Location = new System.Drawing.Point(188, 349);
			this.bBackgroundColor.Name = "bBackgroundColor";
			this.bBackgroundColor.Size = new System.Drawing.Size(75, 23);
			this.bBackgroundColor.TabIndex = 4;
			this.bBackgroundColor.Text = "Фон";
			this.bBackgroundColor.UseVisualStyleBackColor = true;
			this.bBackgroundColor.Click += new System.EventHandler(this.bBackgroundColor_Click);
			// 
			// bCopy
			// 
			this.bCopy.Location = new System.Drawing.Point(580, 3);
			this.bCopy.Name = "bCopy";
			this.bCopy.Size = new System.Drawing.Size(75, 23);
			this.bCopy.TabIndex = 2;
			this.bCopy.Text = "Копировать";
			this.bCopy.UseVisualStyleBackColor = true;
			this.bCopy.Click += new System.EventHandler(this.bCopy_Click);
			// 
			// pictureBoxProgress1
			// 
			this.pictureBoxProgress1.Location = new System.Drawing.Point(3, 349);
			this.pictureBoxProgress1.Name = "pictureBoxProgress1";
			this.pictureBoxProgress1.Size = new System.Drawing.Size(16, 16);
			this.pictureBoxProgress1.TabIndex = 5;
			this.pictureBoxProgress1.TabStop = false;
			// 
			// ControlRemote
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.pictureBoxProgress1);
			this.Controls.Add(this.bBackgroundColor);
			this.Controls.Add(this.bPixelColor);
			this.Controls.Add(this.pictureBoxRemoteScreen);
			this.Controls.Add(this.bDelete);
			this.Controls.Add(this.bCopy);
			this.Controls.Add(this.bSave);
			this.Controls.Add(this.bRead);
			this.Controls.Add(this.listBoxImages);
			this.Name = "ControlRemote";
			this.Size = new System.Drawing.Size(684, 496);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxRemoteScreen)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxProgress1)).EndInit();
			this.ResumeLayout(false);

		}

        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private ListBox listBoxImages;
        private Button bRead;
        private Button bSave;
        private PictureBox pictureBoxRemoteScreen;
        private Button bDelete;
        private Button bPixelColor;
        private Button bBackgroundColor;
        private Button bCopy;
        private PictureBox pictureBoxProgress1;

		#endregion

		/// <summary>
		/// A stored frame and the time it was captured. The bitmap is rebuilt from the bool grid on
		/// each access, so colour changes also apply to older snapshots.
		/// </summary>
		private class ImageData
		{
			public ImageData( bool[,] data )
			{
				Data = data;
				Time = DateTime.Now;
			}

			public bool[,] Data { get; private set; }
			public DateTime Time { get; private set; }

			public Bitmap Bitmap
			{
				get
				{
					return CreateBitmap( Data );
				}
			}

			public override string ToString()
			{
				// This text is what the list box shows, and it is also the default file name in
				// bSave_Click.
				return Time.ToString( "yyyy-MM-dd-HH-mm-ss" );
			}

            private Bitmap CreateBitmap( bool[,] data )
            {
                Bitmap pic = Properties.Resources.lcd_background;

                for( int i = 0; i < 320; i++ )
                {
                    for( int d = 0; d < 240; d++ )
                    {
                        // The grid is indexed [x, y], with x below 240 and y below 320, and it is
                        // drawn with a 10-pixel margin on the background image.
                        if ( data[d, i] )
                        {
                            pic.SetPixel( 10 + d, 10 + i, SavedContainer<Options>.Instance.Screenshots.Pixel );
                        }
                        else
                        {
                            pic.SetPixel( 10 + d, 10 + i, SavedContainer<Options>.Instance.Screenshots.Background );
                        }
                    }
                }

                return pic;
            }
		}


		public ControlRemote( Selroren520 libObject )
		{
			InitializeComponent();

			Text = "Удалённое управление";
			mLibObject = libObject;
			mUpdated = false;
			mProgressCounter = 0;
			mPressed = false;
			mLastX = 0;
			mLastY = 0;
			mNeedRefresh = true;
			mNeedStore = false;

			mWorker = new ThreadWorker();
			mWorker.SleepTime = 50;
			mWorker.IdleMethod = ReadScreen;
		}

		private void BeforeDisposing()
		{
			mWorker.Dispose();
		}

        #region ILibraryInterfacePart Members

        public void PrepareControlBackFromStack()
        {
        }

        public void RevokeControlFromInterface()
        {
            
        }

        public void InitializeData()
        {

        }

        #endregion

		private void ReadScreen()
		{
			if ( !mUpdated && mNeedRefresh )
			{
				// The answer is used as the if condition below, so the frame is processed only
				// when that test passes.
				var ans = mLibObject.Driver.Exchange( new Driver520RemoteRequestGetScreenshot() ) as Driver520RemoteAnswerGetScreenshot;
				if ( ans )
				{
					bool[,] data = new bool[240, 320];
					for( int y = 0; y < 320; y++ )
					{
						for( int x = 0; x < 240; x++ )
						{
							data[x, y] = ans.GetPixel( x, y );
						}
					}
					// This is set before the lambdas are queued, so idle calls do nothing until
					// the drawing lambda clears it again.
					mUpdated = true;

					if ( mNeedStore )
					{
						mNeedStore = false;
						// The list box is changed only inside the queued lambda, not directly from
						// ReadScreen.
						mWorker.EnqueueSyncMethod( () =>
						{
							ImageData d = new ImageData( data );
							listBoxImages.Items.Add( d );
						} );
					}

					mWorker.EnqueueSyncMethod( () => 
						{
							Bitmap bitmap = CreateBitmap( data );
							pictureBoxRemoteScreen.Image = bitmap;
							ShowProgress();
							mUpdated = false;
						} );
				}
			}
		}

		/// <summary>
		/// Toggles the indicator on each drawn frame: an odd count shows the dot and an even count
		/// clears it, so it blinks while frames arrive.
		/// </summary>
		private void ShowProgress()
		{
			mProgressCounter++;

			if ( ( mProgressCounter % 2 ) == 0 )
			{
				pictureBoxProgress1.Image = null;
			}
			else
			{
				pictureBoxProgress1.Image = Properties.Resources.progress_point;
			}
		}

		private void listBoxImages_SelectedIndexChanged( object sender, EventArgs e )
		{
			// This stops live reading so the chosen snapshot stays visible. Reading resumes when
			// the mouse moves over the picture or Read is clicked.
			mNeedRefresh = false;
			if ( listBoxImages.SelectedIndex >= 0 )
			{
				object obj = listBoxImages.Items[listBoxImages.SelectedIndex];
				if ( obj is ImageData )
				{
					ImageData d = obj as ImageData;
					pictureBoxRemoteScreen.Image = d.Bitmap;
				}
			}
		}

		private void bPixelColor_Click( object sender, EventArgs e )
		{
			using( ColorDialog col = new ColorDialog() )
			{
                col.Color = SavedContainer<Options>.Instance.Screenshots.Pixel;
				col.AnyColor = true;
				col.CustomColors = new int[] { 7437941 };
				col.AllowFullOpen = true;
				if ( col.ShowDialog() == DialogResult.OK )
				{
                    SavedContainer<Options>.Instance.Screenshots.Pixel = col.Color;
				}
			}
		}

		private void bBackgroundColor_Click( object sender, EventArgs e )
		{
			using( ColorDialog col = new ColorDialog() )
			{
                col.Color = SavedContainer<Options>.Instance.Screenshots.Background;
				col.AnyColor = true;
				col.CustomColors = new int[] { 7437941 };
				col.AllowFullOpen = true;
				if ( col.ShowDialog() == DialogResult.OK )
				{
                    SavedContainer<Options>.Instance.Screenshots.Background = col.Color;
				}
			}
		}

		/// <summary>
		/// Resumes reading and marks the next frame to be added to the list.
		/// </summary>
		private void bRead_Click( object sender, EventArgs e )
		{
			mNeedRefresh = true;
			mNeedStore = true;
		}

		private void bCopy_Click( object sender, EventArgs e )
		{
			if ( listBoxImages.SelectedIndex >= 0 )
			{
				object obj = listBoxImages.Items[listBoxImages.SelectedIndex];
				if ( obj is ImageData )
				{
					ImageData d = obj as ImageData;
					// d.Bitmap builds a fresh image with the current pixel and background colours.
					Clipboard.SetImage( d.Bitmap );
				}
			}
		}

		private void bSave_Click( object sender, EventArgs e )
		{
			if ( listBoxImages.SelectedIndex >= 0 )
			{
				object obj = listBoxImages.Items[listBoxImages.SelectedIndex];
				if ( obj is ImageData )
				{
					ImageData d = obj as ImageData;
					using( var sf = new SaveFileDialog() )
					{
						sf.AddExtension = true;
						sf.CheckPathExists = true;
						sf.DefaultExt = ".png";
						sf.Filter = "Portable Network Graphics (*.png)|*.png";
						sf.FilterIndex = 0;
						sf.FileName = d.ToString();
						sf.OverwritePrompt = true;

						if ( sf.ShowDialog() == DialogResult.OK )
						{
							d.Bitmap.Save( sf.FileName, System.Drawing.Imaging.ImageFormat.Png );
						}
					}
				}
			}
		}

		private void bDelete_Click( object sender, EventArgs e )
		{
			if ( listBoxImages.SelectedIndex >= 0 )
			{
				// Removes only the list entry; the picture keeps showing whatever it showed
				// before.
				listBoxImages.Items.RemoveAt( listBoxImages.SelectedIndex );
			}
		}

		/// <summary>
		/// Draws each cell at (10 + x, 10 + y) in the saved pixel or background colour, the same
		/// layout as ImageData.
		/// </summary>
		private Bitmap CreateBitmap( bool[,] data )
		{
			Bitmap pic = Properties.Resources.lcd_background;

			for( int y = 0; y < 320; y++ )
			{
				for( int x = 0; x < 240; x++ )
				{
					if ( data[x, y] )
					{
						pic.SetPixel( 10 + x, 10 + y, SavedContainer<Options>.Instance.Screenshots.Pixel );
					}
					else
					{
						pic.SetPixel( 10 + x, 10 + y, SavedContainer<Options>.Instance.Screenshots.Background );
					}
				}
			}

			return pic;
		}

		private void pictureBoxPreview_MouseMove( object sender, MouseEventArgs e )
		{
			// Any movement over the picture restarts live reading, even with no button held.
			mNeedRefresh = true;
			if ( mPressed )
			{
                // The 10 subtracted here undoes the drawing margin. For example, picture point
                // (110, 60) becomes device point (100, 50).
                int x = e.X - 10;
                int y = e.Y - 10;
				// A request is sent only after a move of more than 10 on either axis. From last
				// point (100, 50), the point (105, 58) is skipped, while (111, 50) is sent.
				if ( Math.Abs( mLastX - x ) > 10 || Math.Abs( mLastY - y ) > 10 )
				{
					mLastX = x;
					mLastY = y;
					bool pressed = ( e.Button & MouseButtons.Left ) == MouseButtons.Left;
					mWorker.EnqueueAsyncMethod( () => 
						{
							var ans = mLibObject.Driver.Exchange( new Driver520RemoteRequestSetXY( x, y, pressed ) ) as Driver520RemoteAnswerSetXY;
							if ( ans )
							{
							}
						} );
				}
			}
		}

		private void pictureBoxPreview_MouseUp( object sender, MouseEventArgs e )
		{
			if ( mPressed )
			{
				int x = e.X - 10;
				int y = e.Y - 10;
				bool pressed = ( e.Button & MouseButtons.Left ) == MouseButtons.Left;
				// Only a left-button release ends the press. pressed is then forced to false, so
				// the request reports a release at the final point.
				if ( pressed )
				{
					mPressed = false;
					pressed = false;
					mWorker.EnqueueAsyncMethod( () => 
						{
							var ans = mLibObject.Driver.Exchange( new Driver520RemoteRequestSetXY( x, y, pressed ) ) as Driver520RemoteAnswerSetXY;
							if ( ans )
							{
							}
						} );
				}
			}
		}

		private void pictureBoxPreview_MouseDown( object sender, MouseEventArgs e )
		{
			if ( !mPressed )
			{
				int x = e.X - 10;
				int y = e.Y - 10;
				bool pressed = ( e.Button & MouseButtons.Left ) == MouseButtons.Left;
				// Only the left button starts a press, and the request reports pressed true at
				// that point.
				if ( pressed )
				{
					mPressed = true;
					mWorker.EnqueueAsyncMethod( () => 
						{
							var ans = mLibObject.Driver.Exchange( new Driver520RemoteRequestSetXY( x, y, pressed ) ) as Driver520RemoteAnswerSetXY;
							if ( ans )
							{
							}
						} );
				}
			}
		}

		/// <summary>
		/// The descriptor carries the type, so CreateModeControl builds the control through its
		/// constructor. Its arguments must therefore hold a single Selroren520.
		/// </summary>
		public static ModeDescriptor GetDescriptor()
		{
			return new ModeDescriptor( "Удалённое управление", "Управление прибором с компьютера", Resources.icon_remote, typeof( ControlRemote ) );
		}
	}
}
