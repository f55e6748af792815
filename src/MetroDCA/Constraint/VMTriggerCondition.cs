using System;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.MetroDCA.Constraint
{
    /// <summary>
    /// Indicates the type of operator in the Trigger Condition
    /// </summary>
	public enum Operator{EQUALS, NOT_EQUAL_TO, ABSENT , PRESENT, ABSENT_OR_EQUAL_TO, PRESENT_AND_NOT_EQUAL_TO, FORCED_TO, EQUAL_TO = EQUALS}
	
    /// <summary>
    /// Represents a TriggerCondition needed for evaluation of actions and conditions
    /// Contains the feature and <i>PWG Registered Type</i> value
    /// </summary>
	public interface IVMTriggerCondition
	{
        /// <summary>
        /// Checks if the feature name of the Trigger Condition is a Device Only Feature
        /// </summary>
        /// <returns>true if Feature is a Device Only Feature</returns>
		bool IsFeatureDeviceOnly();

        /// <summary>
        /// Evaluates the condition with feature and value using appropriate operator
        /// </summary>
        /// <returns>true if the condition is met</returns>
        bool Evaluate();

        /// <summary>
        /// Checks if the condition is Valid
        /// A Valid Trigger condition is a trigger condition which can be evaluated regardless
        /// of its state. Example: Checking for a Feature being Output Device Only Feature is 
        /// a Valid Trigger condition where as checking for the value of a Output Device Only 
        /// Feature will not be a Valid Trigger Condition since it requires connection to the device.
        /// </summary>
        /// <returns>Returns true if condition is valid</returns>
        bool ConditionIsValid();

        /// <summary>
        /// Checks if the Unsupported feature can be treated as true condition. 
        /// If a feature is not supported in the model, this indicates whether 
        /// the feature should be treated as true condition or as false condition.
        /// </summary>
        /// <returns>true if is evaluate unsupported feature as true</returns>
        bool IsEvaluateUnsupportedFeatureAsTrue();
	}





}
