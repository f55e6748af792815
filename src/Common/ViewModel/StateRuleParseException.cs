/*
 * Exception carrying only a reason message, passed to the base Exception.
 */
using System;

namespace Obrefen.Printers.Extensions.Common.ViewModel
{
    public class StateRuleParseException : Exception
    {
        public StateRuleParseException(string sReason)
            : base(sReason)
        {
        }
    }
}
