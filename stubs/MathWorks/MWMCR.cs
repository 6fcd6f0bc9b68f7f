// Stand-in for the MATLAB Compiler Runtime (MathWorks.MATLAB.NET), a host engine no registry
// serves. It holds only the members VALMEVIONet's wrappers call and runs no M-function: every
// evaluation answers with empty MWArrays, as many as the caller asks for.
using System.IO;
using MathWorks.MATLAB.NET.Arrays;

namespace MathWorks.MATLAB.NET.Arrays
{
    /// <summary>An array handed to or returned by the runtime; this stand-in carries no data.</summary>
    public class MWArray
    {
    }
}

namespace MathWorks.MATLAB.NET.Utility
{
    /// <summary>One runtime instance for a compiled component.</summary>
    public class MWMCR
    {
        /// <summary>The stand-in is always ready.</summary>
        public static bool MCRAppInitialized => true;

        public MWMCR(string componentId, string componentPath, Stream embeddedCtfStream, bool isLibrary)
        {
        }

        public MWArray EvaluateFunction(string functionName, params MWArray[] argsIn)
        {
            return new MWArray();
        }

        public MWArray[] EvaluateFunction(int numArgsOut, string functionName, params MWArray[] argsIn)
        {
            MWArray[] argsOut = new MWArray[numArgsOut];
            for (int i = 0; i < numArgsOut; i++)
                argsOut[i] = new MWArray();
            return argsOut;
        }

        public void EvaluateFunction(string functionName, int numArgsOut, ref MWArray[] argsOut, MWArray[] argsIn)
        {
            argsOut = EvaluateFunction(numArgsOut, functionName, argsIn);
        }

        /// <summary>The stand-in opens no figures, so there is nothing to wait for.</summary>
        public void WaitForFiguresToDie()
        {
        }
    }
}
