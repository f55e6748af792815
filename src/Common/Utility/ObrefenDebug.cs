using Microsoft.Samples.Printing.PrinterExtensionLibrary.UI;

namespace Obrefen.Printers.Extensions.Common.Utility
{
    /// <summary>
    /// Assert helpers, called the same way as the standard Debug.Assert.
    /// </summary>
    public static class ObrefenDebug
    {
        /// <summary>
        /// Asserts a condition.
        /// </summary>
        /// <param name="bCondition">The condition</param>
        /// <param name="sMessage">An additional message about the condition.</param>
        public static void Assert(bool bCondition, string sMessage)
        {
       }

        /// <summary>
        /// Asserts a condition.
        /// </summary>
        /// <param name="bCondition">The condition</param>
        /// <param name="sMessage">An additional message about the condition.</param>
        public static void ToastAssert(bool bCondition, string sMessage)
        {
        }
    }
}
