/*
 * Error event data in four public fields, all null until the raiser assigns them.
 */
using System;

namespace CalvoMex.Debugging
{
	public class ErrorEventArgs : EventArgs
	{
        public string ErrorMessage;
        public string FunctionName;
        public string ErrorTitle;
        public Exception Exception;

        public ErrorEventArgs()
        {
            
        }

	}
}
