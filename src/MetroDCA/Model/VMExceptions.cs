/*
 * Exception types for data model errors, including the duplicate feature error that VMDataModel
 * raises.
 */
using System;

namespace Obrefen.Printers.Extensions.MetroDCA.Model
{
    ///<remarks> Indicates DataModel specific problems </remarks> 
    public class VMExceptionBase : Exception
    {
        public string ErrorMessage
        {
            get
            {
                return Message.ToString();
            }
        }

        public VMExceptionBase(string errorMessage) : base(errorMessage)
        {
        }
    
        public VMExceptionBase(string errorMessage, Exception innerEx) : base(errorMessage, innerEx)
        {
        }
    }

    /// <summary>
    /// Thrown by VMDataModel.AddFeature when the feature key is already present in its store.
    /// </summary>
    public class DuplicateFeatureException : VMExceptionBase
    {
        public DuplicateFeatureException(string errorMessage) : base(errorMessage) {
        }

    }

}
