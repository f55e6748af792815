/*
 * Defines a disposable marker that is created at the start of a using block and disposed at its
 * end, tagging that scope with an execution-context value and an optional message. The
 * constructors accept the context, a plain message or a format message with up to five arguments
 * or an argument array, and the caller's location, but they store none of these. The instance and
 * static queries return empty strings or ECIE_NOT_SPECIFIED whatever was constructed, and Dispose
 * does nothing.
 */
namespace Obrefen.Printers.Extensions.Common.Utility
{
    using System;
    using System.Collections.Concurrent;
    using Printing.Engine;
    using System.Runtime.CompilerServices;
    using Obrefen.Printers.Extensions.MetroDCA.Utility;

    /// <summary>
    /// Implements a "Cross-Function" context marker.
    /// 
    /// The user of the ObrefenExecutionContext object should place the execution context within a using block. 
    /// </summary>
    public class ObrefenExecutionContext : IDisposable
    {
        /// <summary>
        /// Defaults to E_ADD_LOCATION in every constructor; no constructor keeps the value, so
        /// choosing either member changes nothing the class returns.
        /// </summary>
        public enum ExecutionContextLocation
        {
            E_MESSAGE_HAS_LOCATION = 0,
            E_ADD_LOCATION = 1
        }
        #region CONSTRUCTORS
        /// <summary>
        /// The last three parameters carry C# caller-information attributes. Callers leave them
        /// out, and the member name, source file path and line number of the call site are filled
        /// in automatically; passing them explicitly replaces those values.
        /// </summary>
        public ObrefenExecutionContext(ExecutionContextEnumClass.ExecutionContextEnum eExecutionContext,
                                     ExecutionContextLocation eLocationEnum = ExecutionContextLocation.E_ADD_LOCATION,
                                     [CallerMemberName] string sMemberName = "",
                                     [CallerFilePath] string sSourceFilePath = "",
                                     [CallerLineNumber] int iSourceLineNumber = 0)
        {
        }

        /// <summary>
        /// A third argument of type ExecutionContextLocation binds here, to eLocationEnum, rather
        /// than to obj1 of the next overload, because an exact enum match beats a boxing conversion
        /// to object.
        /// </summary>
        public ObrefenExecutionContext(ExecutionContextEnumClass.ExecutionContextEnum eExecutionContext,
                                     string sMessage,
                                     ExecutionContextLocation eLocationEnum = ExecutionContextLocation.E_ADD_LOCATION,
                                     [CallerMemberName] string sMemberName = "",
                                     [CallerFilePath] string sSourceFilePath = "",
                                     [CallerLineNumber] int iSourceLineNumber = 0)
        {
        }

        /// <summary>
        /// A single object[] argument binds to the array overload below rather than to obj1, since
        /// object[] is the more specific parameter type.
        /// </summary>
        public ObrefenExecutionContext(ExecutionContextEnumClass.ExecutionContextEnum eExecutionContext,
                                     string sFormatMessage,
                                     object obj1,
                                     ExecutionContextLocation eLocationEnum = ExecutionContextLocation.E_ADD_LOCATION,
                                     [CallerMemberName] string sMemberName = "",
                                     [CallerFilePath] string sSourceFilePath = "",
                                     [CallerLineNumber] int iSourceLineNumber = 0)
        {
        }

        public ObrefenExecutionContext(ExecutionContextEnumClass.ExecutionContextEnum eExecutionContext,
                                     string sFormatMessage,
                                     object obj1, object obj2,
                                     ExecutionContextLocation eLocationEnum = ExecutionContextLocation.E_ADD_LOCATION,
                                     [CallerMemberName] string sMemberName = "",
                                     [CallerFilePath] string sSourceFilePath = "",
                                     [CallerLineNumber] int iSourceLineNumber = 0)
        {
        }

        public ObrefenExecutionContext(ExecutionContextEnumClass.ExecutionContextEnum eExecutionContext,
                                     string sFormatMessage,
                                     object obj1, object obj2, object obj3,
                                     ExecutionContextLocation eLocationEnum = ExecutionContextLocation.E_ADD_LOCATION,
                                     [CallerMemberName] string sMemberName = "",
                                     [CallerFilePath] string sSourceFilePath = "",
                                     [CallerLineNumber] int iSourceLineNumber = 0)
        {
        }

        public ObrefenExecutionContext(ExecutionContextEnumClass.ExecutionContextEnum eExecutionContext,
                                     string sFormatMessage,
                                     object obj1, object obj2, object obj3, object obj4,
                                     ExecutionContextLocation eLocationEnum = ExecutionContextLocation.E_ADD_LOCATION,
                                     [CallerMemberName] string sMemberName = "",
                                     [CallerFilePath] string sSourceFilePath = "",
                                     [CallerLineNumber] int iSourceLineNumber = 0)
        {
        }

        public ObrefenExecutionContext(ExecutionContextEnumClass.ExecutionContextEnum eExecutionContext,
                                     string sFormatMessage,
                                     object obj1, object obj2, object obj3, object obj4, object obj5,
                                     ExecutionContextLocation eLocationEnum = ExecutionContextLocation.E_ADD_LOCATION,
                                     [CallerMemberName] string sMemberName = "",
                                     [CallerFilePath] string sSourceFilePath = "",
                                     [CallerLineNumber] int iSourceLineNumber = 0)
        {
        }

        /// <summary>
        /// Takes an ordinary array, not params, so a caller with more than five values must build
        /// the array itself; a null array is accepted and, like every other argument, ignored.
        /// </summary>
        public ObrefenExecutionContext(ExecutionContextEnumClass.ExecutionContextEnum eExecutionContext,
                             string sFormatMessage,
                             object[] objs,
                             ExecutionContextLocation eLocationEnum = ExecutionContextLocation.E_ADD_LOCATION,
                             [CallerMemberName] string sMemberName = "",
                             [CallerFilePath] string sSourceFilePath = "",
                             [CallerLineNumber] int iSourceLineNumber = 0)
        {
        }
        #endregion // CONSTRUCTORS
        #region PUBLIC METHODS
        /// <summary>
        /// Returns an empty string for every instance.
        /// </summary>
        public string GetDisplayString()
        {
            return string.Empty;
        }

        /// <summary>
        /// With no stack kept, this returns an empty string even while several contexts are open in
        /// nested using blocks.
        /// </summary>
        public static string GetExecutionContextStackMultiLineDisplayString()
        {
            return string.Empty;
        }

        public static string GetMostRecentContextDisplayString()
        {
            return string.Empty;
        }

        /// <summary>
        /// Returns ECIE_NOT_SPECIFIED on every call, regardless of which contexts have been
        /// constructed or disposed.
        /// </summary>
        public static ExecutionContextEnumClass.ExecutionContextEnum GetMostRecentContext()
        {
            return ExecutionContextEnumClass.ExecutionContextEnum.ECIE_NOT_SPECIFIED;
        }

        #endregion // PUBLIC METHODS

        #region IDisposable Support
        /// <summary>
        /// Runs at the end of the using block but releases nothing, so leaving a context undisposed
        /// has no effect on the static queries.
        /// </summary>
        public void Dispose()
        {
        }
        #endregion // IDisposable Support
    }
}
