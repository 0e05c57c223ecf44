/*
 * Sets out what a device command subclass must supply: the command and the query, each as text and
 * as bytes, a readable string, and answer handling. SetAnswer takes the raw answer bytes and
 * returns a CommandStatus, and ParseAnswer turns the stored answer into text.
 */
using ServiceApplication.Types;

namespace ServiceApplication.Devices.PACE5000.Driver
{
    public abstract class PaceBaseCommand
    {
        #region fields

        protected string mStartSymbol;
        protected string mShortCode;
        protected string mLongCode;

        /// <summary>
        /// Internal, so other driver classes in the assembly can read and write the command text,
        /// answer, parameters and parsed flag directly.
        /// </summary>
        internal string mCommand;
        internal string mAnswer;

        internal string mParameters;
        internal bool mParsed;

        #endregion

        public abstract string GetString();

        public abstract string GetCommand();
        public abstract byte[] GetCommandBytes();

        public abstract string GetQuery();
        public abstract byte[] GetQueryBytes();

        public abstract CommandStatus SetAnswer(byte[] answerBytes);
        protected abstract string ParseAnswer();

        #region properties

        /// <summary>
        /// Read-only view of mParsed; only code in this assembly can change it.
        /// </summary>
        public bool Parsed
        {
            get { return mParsed; }
        }

        #endregion
    }
}
