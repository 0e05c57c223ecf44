/*
 * Builds the start tab: a header with an image and a version label, and a scrolling panel of
 * command items, one per plugin tagged "startpage item", with an optional panel of group filter
 * buttons. UpdateButtonsList reads the plugins collected earlier by Plugins, adds an item for each
 * one the license state allows, and records each item's group. It then rebuilds the filter buttons
 * and applies the saved or first group, so only that group's items show. Clicking an enabled item
 * raises OnCommand with its command and data. The event argument classes carry update-check and
 * file-download results.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using ServiceApplication.Core.Plugins;
using ServiceApplication.Security;
using ServiceApplication.Core.Classes.Options;

namespace ServiceApplication.Core
{
    /// <summary>
    /// Carries whether an update is available and the XML document passed with that result.
    /// </summary>
    public class CheckUpdateCompletedEventArgs : EventArgs
    {
        private bool mUpdateAvailable;
        private System.Xml.XmlDocument mDocument;

        public CheckUpdateCompletedEventArgs( bool updateAvailable, System.Xml.XmlDocument document )
        {
            mUpdateAvailable = updateAvailable;
            mDocument = document;
        }

        public bool UpdateAvailable
        {
            get { return mUpdateAvailable; }
        }

        public System.Xml.XmlDocument Document
        {
            get { return mDocument; }
        }
    }

    /// <summary>
    /// Describes the progress of one file download. With the three-argument constructor, the index
    /// and total stay -1, which means no position in a batch is given.
    /// </summary>
    public class FilesDownloadProgressEventArgs : EventArgs
    {
        private int mFileIndex;
        private int mTotalFilesCount;
        private string mFileName;
        private int mFileSize;
        private int mFileReadedSize;

        public FilesDownloadProgressEventArgs( string fileName, int fileSize, int fileReadedSize )
        {
            mFileName = fileName;
            mFileSize = fileSize;
            mFileReadedSize = fileReadedSize;

            mFileIndex = -1;
            mTotalFilesCount = -1;
        }

        /// <summary>
        /// Runs the three-argument constructor first, then overwrites the -1 index and total with
        /// the given batch position.
        /// </summary>
        public FilesDownloadProgressEventArgs( string fileName, int fileSize, int fileReadedSize, int currentFile, int totalFilesCount )
            : this( fileName, fileSize, fileReadedSize )
        {
            mFileIndex = currentFile;
            mTotalFilesCount = totalFilesCount;
        }

        public int FileIndex
        {
            get { return mFileIndex; }
        }

        public int TotalFilesCount
        {
            get { return mTotalFilesCount; }
        }

        public string FileName
        {
            get { return mFileName; }
        }

        public int FileSize
        {
            get { return mFileSize; }
        }

        public int FileReadedSize
        {
            get { return mFileReadedSize; }
        }
    }

    /// <summary>
    /// Reports whether a download finished successfully.
    /// </summary>
    public class FilesDownloadCompletedEventArgs : EventArgs
    {
        private bool mSuccessfully;

        public FilesDownloadCompletedEventArgs( bool successfully )
        {
            mSuccessfully = successfully;
        }

        public bool Successfully
        {
            get { return mSuccessfully; }
        }
    }

    /// <summary>
    /// ToolboxItem(false) keeps this page out of the designer toolbox.
    /// </summary>
    [System.ComponentModel.ToolboxItem( false )]
    public class StartPage : TabPage
    {
        /// <summary>
        /// InitializeComponent runs first, and the Size and BackColor set here replace its values.
        /// The header is docked to the top and the center panel fills the rest. BringToFront makes
        /// the center panel dock last, so it takes only the space the header leaves.
        /// </summary>
        public StartPage()
        {
            InitializeComponent();
            this.SuspendLayout();
            this.Size = new System.Drawing.Size( 640, 480 );
            this.BackColor = System.Drawing.SystemColors.Window;

            mHeaderPanel = new Panel();
            this.Controls.Add( mHeaderPanel );
            mHeaderPanel.Dock = DockStyle.Top;
            pbStartImage1 = new PictureBox();
            lVersion = new Label();
            mHeaderPanel.Controls.Add( pbStartImage1 );
            mHeaderPanel.Controls.Add( lVersion );

            pbStartImage1.BackgroundImage = Properties.Resources.header;
            pbStartImage1.Height = Properties.Resources.header.Height;
            pbStartImage1.Width = Properties.Resources.header.Width;
            pbStartImage1.BackgroundImageLayout = ImageLayout.None;
            pbStartImage1.Location = new System.Drawing.Point( 0, 0 );

            lVersion.Text = AppOptions.GetVersion();
            // The demo text is added whenever the license status is anything other than NotActive,
            // the same test UpdateButtonsList uses for demo mode.
            if ( Defender.Instance.Status != LicenseStatus.NotActive  )
            {
                lVersion.Text += "\nДемо-версия";
            }
            lVersion.ForeColor = System.Drawing.Color.Silver;
            lVersion.TextAlign = System.Drawing.ContentAlignment.TopRight;
            lVersion.AutoSize = true;
            lVersion.BringToFront();
            // Placed against the header's right edge using the auto-sized label width; the right
            // anchor keeps it there when the header resizes.
            lVersion.Location = new System.Drawing.Point( this.mHeaderPanel.Width - lVersion.Width, 0 );
            lVersion.Anchor = AnchorStyles.Top | AnchorStyles.Right;

            mCenterPanel = new Panel();
            this.Controls.Add( mCenterPanel );
            mCenterPanel.Dock = DockStyle.Fill;
            mCenterPanel.BringToFront();

            flpStartMenuItems = new System.Windows.Forms.FlowLayoutPanel();
            mCenterPanel.Controls.Add( flpStartMenuItems );
            this.flpStartMenuItems.AutoScroll = true;
            this.flpStartMenuItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpStartMenuItems.Location = new System.Drawing.Point( 0, 118 );
            this.flpStartMenuItems.Padding = new System.Windows.Forms.Padding( 5 );
            this.flpStartMenuItems.Size = new System.Drawing.Size( 647, 213 );
            this.flpStartMenuItems.TabIndex = 1;

            mGroups = new List<string>();

            // The filter panel and line are created only when filtering is enabled in the saved
            // options; elsewhere a null flpFilter means filtering is off. Being added after the
            // items panel, they dock before it, and the items fill what is left.
            if ( SavedContainer<FilterOptions>.Instance.FilterEnable )
            {
                flpFilter = new FlowLayoutPanel();
                mVerticalLine = new GradientLine();
                mCenterPanel.Controls.Add( mVerticalLine );
                mCenterPanel.Controls.Add( flpFilter );
                this.flpFilter.AutoScroll = true;
                this.flpFilter.AutoSize = true;
                this.flpFilter.Location = new System.Drawing.Point( 0, 118 );
                this.flpFilter.Padding = new System.Windows.Forms.Padding( 5 );
                this.flpFilter.Size = new System.Drawing.Size( 647, 213 );
                this.flpFilter.TabIndex = 1;

                mVerticalLine.Width = 2;
                // The line separates side-docked filters from the items and is hidden for top or
                // bottom. Any other DockStyle, such as None or Fill, leaves both controls
                // undocked.
                switch ( SavedContainer<FilterOptions>.Instance.FilterDock )
                {
                    case DockStyle.Left:
                    {
                        flpFilter.Dock = DockStyle.Left;
                        mVerticalLine.Dock = DockStyle.Left;
                        break;
                    }

                    case DockStyle.Right:
                    {
                        flpFilter.Dock = DockStyle.Right;
                        mVerticalLine.Dock = DockStyle.Right;
                        break;
                    }

                    case DockStyle.Top:
                    {
                        flpFilter.Dock = DockStyle.Top;
                        mVerticalLine.Hide();
                        break;
                    }

                    case DockStyle.Bottom:
                    {
                        flpFilter.Dock = DockStyle.Bottom;
                        mVerticalLine.Hide();
                        break;
                    }
                }
            }

            this.ResumeLayout();

            // Runs after the filter panel exists, because filter buttons are built only when
            // flpFilter is set.
            UpdateButtonsList();
            this.Text = string.Empty;
        }

        /// <summary>
        /// Shows only the clicked group's items, saves that group as the last filter, gives the
        /// clicked button a green border and resets the others to grey. UpdateButtonsList also
        /// calls it directly to restore the saved choice.
        /// </summary>
        void filterClicked( object sender, EventArgs e )
        {
            StyledButton filterButton = sender as StyledButton;
            if ( filterButton != null )
            {
                ApplyFilter( filterButton.Text );

                SavedContainer<FilterOptions>.Instance.LastPluginsFilter = filterButton.Text;
                SavedContainer<FilterOptions>.Save();

                foreach ( Control ctrl in flpFilter.Controls )
                {
                    if ( ctrl is StyledButton )
                    {
                        StyledButton sb = ctrl as StyledButton;
                        if ( sb == filterButton )
                        {
                            sb.BorderNormalColor = System.Drawing.Color.Green;
                        }
                        else
                        {
                            sb.BorderNormalColor = System.Drawing.Color.FromArgb( 200, 200, 200 );
                        }
                        sb.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// An item stays visible only when its Group equals filter exactly; items with any other
        /// group are hidden.
        /// </summary>
        private void ApplyFilter( string filter )
        {
            lock ( mListLocker )
            {
                foreach ( Control ctrl in flpStartMenuItems.Controls )
                {
                    StartPageCommandItem item = ctrl as StartPageCommandItem;
                    if ( item != null )
                    {
                        item.Visible = item.Group == filter;
                    }
                }
            }
            flpStartMenuItems.Invalidate();
        }

        /// <summary>
        /// Rebuilds the items and filter buttons from Plugins. In demo mode every start page plugin
        /// is listed, but those without the "use always" tag are disabled. Otherwise only plugins
        /// that pass the license bit check for their Guid or carry "use always" are listed. The
        /// chosen filter button is clicked after the lock is released.
        /// </summary>
        public void UpdateButtonsList()
        {
            StyledButton btnToShow = null;
            lock ( mListLocker )
            {
                Clear();
                // Demo mode is any license status other than NotActive.
                bool demoMode = Defender.Instance.Status == LicenseStatus.NotActive ? false : true;
                foreach ( IPluginInfo pluginInfo in Plugins.Plugins.Instance.GetByCustomInfo( "startpage item" ) )
                {
                    if ( demoMode )
                    {
                        bool isDisabled = !pluginInfo.Tags.Contains( "use always" );
                        Add( pluginInfo.Icon, pluginInfo.Name, pluginInfo.Description, pluginInfo.Group, "openlib", false, isDisabled, new object[] { "IPluginInfo", pluginInfo } );
                    }
                    else
                    {
                        if ( Defender.Instance.VerifyBitFlag( pluginInfo.Guid ) || pluginInfo.Tags.Contains( "use always" ) )
                        {
                            Add( pluginInfo.Icon, pluginInfo.Name, pluginInfo.Description, pluginInfo.Group, "openlib", false, false,
                                new object[] { "IPluginInfo", pluginInfo } );
                        }
                    }
                }
                if ( flpFilter != null )
                {
                    string lastFilter = SavedContainer<FilterOptions>.Instance.LastPluginsFilter;

                    flpFilter.Controls.Clear();
                    mGroups.Sort();
                    foreach ( string group in mGroups )
                    {
                        StyledButton sb = new StyledButton();
                        sb.Text = group;
                        sb.Click += filterClicked;
                        flpFilter.Controls.Add( sb );

                        // The first button is the fallback, and a match with the saved filter
                        // replaces it. With groups A, B, C, a saved B selects B, while a saved X
                        // selects A.
                        if ( btnToShow == null )
                        {
                            btnToShow = sb;
                        }

                        if ( group == lastFilter )
                        {
                            btnToShow = sb;
                        }
                    }
                }
            }
            if ( btnToShow != null )
            {
                this.filterClicked( btnToShow, EventArgs.Empty );
            }
        }

        /// <summary>
        /// The items are copied before the panel is cleared, so each one is disposed after it has
        /// left the panel rather than while Controls is being walked.
        /// </summary>
        private void Clear()
        {
            List<Control> temp = new List<Control>();
            for ( int i = flpStartMenuItems.Controls.Count - 1; i >= 0; i-- )
            {
                temp.Add( flpStartMenuItems.Controls[i] );
            }
            flpStartMenuItems.Controls.Clear();
            foreach ( Control ctrl in temp )
            {
                ctrl.Dispose();
            }
        }

        /// <summary>
        /// Creates one 270x70 item. Disabled items get no click handler and keep their normal
        /// border colour. data stays with the item and reaches OnCommand handlers through
        /// ICommand.Data.
        /// </summary>
        private void Add( System.Drawing.Image icon, string title, string description, string group, string command, bool flowBreak, bool isDisabled, params object[] data )
        {
            StartPageCommandItem button = new StartPageCommandItem( icon, title, description, command, group, data );
            button.Name = "spci" + title;
            button.Width = 270;
            button.Height = 70;
            if ( !isDisabled )
            {
                button.Click += new EventHandler( this.OnItem_Click );
            }
            else
            {
                button.BorderDisabledColor = button.BorderNormalColor;
                button.Enabled = false;
            }
            button.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            button.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            flpStartMenuItems.Controls.Add( button );
            this.flpStartMenuItems.SetFlowBreak( button, flowBreak );
            // Only the groups of listed items get a filter button.
            if ( !mGroups.Contains( group ) )
            {
                mGroups.Add( group );
            }
        }

        public event StartPageCommandHandler OnCommand;

        /// <summary>
        /// Raised only when a handler is attached and the sender implements ICommand. The arguments
        /// carry the item's command string, "openlib" for plugin items, and its data array.
        /// </summary>
        private void OnItem_Click( object sender, EventArgs e )
        {
            if ( OnCommand != null )
            {
                ICommand cSource = sender as ICommand;
                if ( cSource != null )
                {
                    StartPageCommandEventArgs ea = new StartPageCommandEventArgs( cSource.Command, cSource.Data );
                    OnCommand( this, ea );
                }
            }
        }

        /// <summary>
        /// Guards rebuilding and filtering of the item panel.
        /// </summary>
        object mListLocker = new object();

        /// <summary>
        /// Items are cleared and disposed after the base disposal.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
            this.Clear();
        }
        /// <summary>
        /// Sets designer defaults that the constructor then overrides.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.BackColor = System.Drawing.Color.Transparent;
            this.Name = "StartPage";
            this.Size = new System.Drawing.Size( 647, 331 );
            this.ResumeLayout( false );
        }

        private FlowLayoutPanel flpStartMenuItems;
        private FlowLayoutPanel flpFilter;
        private PictureBox pbStartImage1;
        private Label lVersion;
        private GradientLine mVerticalLine;
        private Panel mHeaderPanel, mCenterPanel;
        private Label lDemoInfo;
        /// <summary>
        /// Distinct group names of the added items; Clear does not empty it, so names from earlier
        /// rebuilds stay in it.
        /// </summary>
        List<string> mGroups;
        private System.ComponentModel.IContainer components;
    }
}
