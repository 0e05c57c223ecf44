/*
 * Pairs a method with an exception as read-only values. Both are set once in the constructor, and
 * neither is checked for null.
 */
using System;
using System.Reflection;

namespace ServiceApplication.Core.Logger {

    public class FExceptionViewerQuery {

        private MethodBase mMethod;
        private Exception mExc;

        public FExceptionViewerQuery(MethodBase method, Exception exc) {
            mMethod = method;
            mExc = exc;
        }

        public MethodBase Method {
            get {
                return mMethod;
            }
        }

        public Exception Exc {
            get {
                return mExc;
            }
        }
    }
}
