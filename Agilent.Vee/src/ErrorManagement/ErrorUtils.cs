/*
 * Turns a .NET exception into a multi-line text block for the error window, choosing one of three
 * layouts by the exception's kind. Argument exceptions get the type name, a parameter line and the
 * message, followed by a hint. Missing-member exceptions get the same layout without the parameter
 * line. Any other exception is first unwrapped from at most one TargetInvocationException. It is
 * then shown with at most one level of inner exception and, for a COMException, followed by its
 * HRESULT in hex.
 */
using System;
using Agilent.Vee.VeerunInterop; 
using System.Reflection; 
using System.Runtime.InteropServices; 

namespace Agilent.Vee.ErrorManagement
{
    /// <summary>
    /// Utility functions for error management
    /// </summary>
    public class ErrorUtils
    {
        /// <summary>
        /// Use this method to collect error information for .Net exceptions 
        /// to view them on VEE error window
        /// </summary>
        /// <param name="exp">.Net exception</param>
        /// <returns>Error description text</returns>
        public static string GetVeeErrorInfoFromDotNetException(Exception exp)
        {
            // Stays null only if no branch assigns it; each of the three branches below sets it.
            string errorDetail = null;

            // Derived types such as ArgumentNullException and ArgumentOutOfRangeException also
            // match here, so they take the first branch even when they have an inner exception.
            ArgumentException argExp = exp as System.ArgumentException;
            MissingMemberException missingMemberExp = exp as System.MissingMemberException;

            if ((argExp != null ))
            {
                string paramName = null; 
                string exceptionType = exp.GetType().FullName;
                string message = exp.Message;
                if (argExp.ParamName != null)
                {
                    paramName = argExp.ParamName;
                    paramName = "Argument name: " + paramName + "\n";
                }
                else
                {
                    // A placeholder line is used so the parameter line still appears when
                    // ParamName is null.
                    paramName = "Argument name: " + "<unspecified>" + "\n";
                }
                // The hint text is the same in this branch and the missing-member branch, although
                // only the second deals with missing members.
                errorDetail = "Exception type: " + exceptionType + "\n" +
                    paramName + message + "\n\nPlease check that the member exists and the signature matches";
            }
            else if( missingMemberExp != null )
            {
                string exceptionType = exp.GetType().FullName;
                string message = exp.Message;
                errorDetail = "Exception type: " + exceptionType + "\n" +
                message + "\n\nPlease check that the member exists and the signature matches";
            }
            else
            {
                // Only this branch unwraps; an ArgumentException or MissingMemberException is
                // reported as it is.
                TargetInvocationException targetInvocationExp = exp as TargetInvocationException;

                //get the inner exception - we want the details of the actual exception from the vee object
                if ((targetInvocationExp != null) && (exp.InnerException != null))
                {
                    // Only one level is peeled; if the inner exception is itself a
                    // TargetInvocationException, it is reported as the outer type.
                    exp = exp.InnerException;
                }

                string exceptionType = exp.GetType().FullName;
                string message = exp.Message;

                string exceptionTypeInnerException = null;
                string messageInnerException = null;
                String veeComInnerExceptionString = null;

                // Only the direct inner exception of the (possibly unwrapped) exception is
                // reported; deeper levels are dropped.
                if (exp.InnerException != null)
                {
                    exceptionTypeInnerException = exp.InnerException.GetType().FullName;
                    messageInnerException = exp.InnerException.Message; 
                }

               
                if( (messageInnerException != null) && (exceptionTypeInnerException != null))
                {
                    
                    veeComInnerExceptionString =
                            String.Format("\n\nInner Exception Type: {0}\n{1}",
                            exceptionTypeInnerException, messageInnerException);

                   errorDetail = "Exception type: " + exceptionType + "\n" +
                        message + veeComInnerExceptionString;
                }
                else
                {
                   errorDetail = "Exception type: " + exceptionType + "\n" + message;
                }

                // The test uses the unwrapped exception, so a COMException inside a
                // TargetInvocationException still gets its code appended.
                COMException comExp = exp as COMException;
                if (comExp != null)
                {                    
                    // ErrorCode is printed as lowercase hex without padding, for example 255
                    // becomes "0xff", and is appended directly after the message with no
                    // separator.
                    string hexOutput = String.Format("0x{0}", comExp.ErrorCode.ToString("x"));
                    string hresultOutput = "returned error code: " + hexOutput;

                    errorDetail += hresultOutput;                 
                }
            }

            return errorDetail; 
        }
    }
}
