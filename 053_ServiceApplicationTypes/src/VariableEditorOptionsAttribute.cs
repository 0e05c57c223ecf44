/*
 * Holds per-variable editor options: whether units are shown, whether reversal is allowed and
 * whether it is on by default. The constructors chain, so omitted arguments keep the defaults
 * allowReverse true and reverseDefault false. ShowUnits can be set only through a constructor,
 * while the other two also have setters for named attribute arguments.
 */
using System;

namespace ServiceApplication.Types
{
    /// <summary>
    /// Дополнительные опции, отражаемые в набор свойств записи переменной в редакторе переменных.
    /// </summary>
    [AttributeUsage(
    AttributeTargets.All,
    AllowMultiple = true,
    Inherited = true)]
    public class VariableEditorOptionsAttribute : Attribute  
    {
        private bool mShowUnits;
        private bool mAllowReverse;
        private bool mReverseDefault;

        public VariableEditorOptionsAttribute(bool showUnits)
            : base()
        {
            mShowUnits = showUnits;
            mAllowReverse = true;
            mReverseDefault = false;
        }

        public VariableEditorOptionsAttribute(bool showUnits, bool allowReverse)
            : this(showUnits)
        {
            mAllowReverse = allowReverse;
        }

        public VariableEditorOptionsAttribute(bool showUnits, bool allowReverse, bool reverseDefault)
            : this(showUnits, allowReverse)
        {
            mReverseDefault = reverseDefault;
        }

        public bool ShowUnits { get { return mShowUnits; } }

        public bool AllowReverse { get { return mAllowReverse; } set { mAllowReverse = value; } }

        public bool ReverseDefault { get { return mReverseDefault; } set { mReverseDefault = value; } }
    }
}
