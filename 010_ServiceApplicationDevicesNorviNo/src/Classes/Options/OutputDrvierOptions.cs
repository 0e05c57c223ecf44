namespace ServiceApplication.Devices.NorviNo.Classes.Options
{
    /// <summary>
    /// Provides properties for the driver options to control the source output driver voltage.
    /// </summary>
    public class OutputDrvierOptions
    {
        #region | VARIABLES |

        /// <summary>
        /// Backing field for Channel, which only ever holds a value from 1 to 8 because the setter
        /// rejects anything else.
        /// </summary>
        private int mDriverChannel;

        #endregion


        #region | CONSTRUCTORS |

        /// <summary>
        /// Sets controlled options to default values.
        /// </summary>
        public OutputDrvierOptions()
        {   
            // The program leaves the channel driver alone until this is switched on.
            ControlActive = false;
            // Defaults to true, so the source output stays on at zero volts unless it is turned
            // off explicitly.
            ActiveOnZero = true;
            // Starts on channel 1 so the field is inside the 1 to 8 range before any setter has
            // run.
            mDriverChannel = 1;
        }

        #endregion


        #region | PROPERTIES |

        /// <summary>
        /// Flag determines whether channel voltage adjustment is controlled by the program. 
        /// </summary>
        /// <value>Returns the bool value of ControlActive variable.</value>
        /// <remarks>If ControlActive is true, channel driver is controlled by the program
        /// If ControlActive is false, channel driver is NOT controlled by the program.</remarks>
        public bool ControlActive
        {
           get;
           set; 
        }

        /// <summary>
        /// Determines whether source output is on or off when setting driver to zero volts.
        /// </summary>
        /// <value>Returns the bool value of ActiveOnZero variable.</value>
        /// <remarks>If ActiveOnZero is set to false then source output will turn off when
        /// driver volts are zero.</remarks>
        public bool ActiveOnZero
        {
            get;
            set;
        }

        /// <summary>
        /// Get's or sets the driver channel number that will correspond to the measured 
        /// output of the PPC3.
        /// </summary>
        /// <value>Retunrs the current channel value</value>
        /// <remarks>Driver channel number must be greater than or equal to 1 and less
        /// than or equal to 8.</remarks>
        public int Channel
        {
            get
            {
                return this.mDriverChannel;
            }
            set
            {
                // Values outside 1 to 8 are dropped without an exception, so the previous channel
                // is kept. For example, setting 9 or 0 after 3 leaves Channel at 3.
                if ((value >= 1) && (value <= 8))
                {
                    this.mDriverChannel = value;
                }
            }
        }

        #endregion
    }
}
