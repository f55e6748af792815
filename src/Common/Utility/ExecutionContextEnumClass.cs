namespace Obrefen.Printers.Extensions.Common.Utility
{
    /// <summary>
    /// Holds the tags that name the execution context an ObrefenExecutionContext marks.
    /// </summary>
    public class ExecutionContextEnumClass
    {
        public enum ExecutionContextEnum
        {
            ECIE_NOT_SPECIFIED,
            ECIE_SET_CURRENT_VALUE_DATA_BINDING,
            ECIE_SET_IS_SPECIFIED_DATA_BINDING,
            ECIE_UI_FINISHING_HANDLER_CLEAR_ALL_FINISHING_EXCEPT,
            ECIE_UI_FINISHING_HANDLER_GENERAL,
            ECIE_UI_FINISHING_HANDLER_PROCESS_SELECTION_CHANGE,
            ECIE_UI_FINISHING_HANDLER_UI_FEATURE_CHANGED,
            ECIE_UI_UPDATE_STATE_VALUES
        }
    }
}
