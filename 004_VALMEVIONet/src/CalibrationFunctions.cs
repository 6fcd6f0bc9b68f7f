namespace VALMEVIONet
{
  using System;
  using System.Reflection;
  using System.IO;
  using MathWorks.MATLAB.NET.Arrays;
  using MathWorks.MATLAB.NET.Utility;

  /// <summary>
  /// The CalibrationFunctions class provides a CLS compliant interface to the M-functions contained in the files:
  /// CAL_CalculCalibration.m CAL_ExtractPattern.m CAL_LoadFromFile.m
  /// CAL_SetSystemDefault.m
  /// </summary>
  /// <remarks>
  /// @Version 1.0
  /// </remarks>
  public class CalibrationFunctions : IDisposable
  {
    #region Constructors

    /// <summary internal= "true">
      /// The static constructor instantiates and initializes the MATLAB Compiler Runtime
      /// instance.
      /// </summary>
    static CalibrationFunctions()
    {
      // Runs once, before the first member of this class is used. If it throws, every later use of
      // the class fails with a TypeInitializationException. The MCR check must therefore come
      // before anything that needs the runtime.
      if (MWMCR.MCRAppInitialized)
      {
        Assembly assembly= Assembly.GetExecutingAssembly();
        
        string ctfFilePath= assembly.Location;
        
        // Only a backslash counts as a separator. For "C:\app\VALMEVIONet.dll" (length 17), the last
        // backslash is at index 6.
        int lastDelimiter= ctfFilePath.LastIndexOf(@"\");
        
        // Remove(6, 11) drops the separator and the file name, leaving the folder "C:\app". That
        // folder is given to the runtime as the archive location.
        ctfFilePath= ctfFilePath.Remove(lastDelimiter, (ctfFilePath.Length - lastDelimiter));
        
        // Matched as a substring, so a resource name with any prefix before "VALMEVIONet.ctf" also
        // qualifies.
        string ctfFileName = "VALMEVIONet.ctf";

        // Stays null when no resource name matches, and is then passed to MWMCR as null.
        Stream embeddedCtfStream= null;
        
        String[] resourceStrings = assembly.GetManifestResourceNames();
        
        foreach (String name in resourceStrings)
        {
          if (name.Contains(ctfFileName))
          {
            embeddedCtfStream = assembly.GetManifestResourceStream(name);
            // The first matching resource wins. Later matches are never opened.
            break;
          }
        }
        // Stored in a static field, so every CalibrationFunctions object shares this one runtime
        // instance for the life of the AppDomain.
        mcr= new MWMCR("",
                       ctfFilePath, embeddedCtfStream, true);
      }
      else
      {
        // Because it is thrown inside the static constructor, callers see it wrapped in a
        // TypeInitializationException.
        throw new ApplicationException("MWArray assembly could not be initialized");
      }
    }
    /// <summary>
    /// Constructs a new instance of the CalibrationFunctions class.
    /// </summary>
    public CalibrationFunctions()
    {
    }
    #endregion Constructors

    #region Finalize

    /// <summary internal= "true">
      /// Class destructor called by the CLR garbage collector.
      /// </summary>
    ~CalibrationFunctions()
    {
      // Reached only when Dispose was never called, since Dispose suppresses finalization.
      Dispose(false);
    }
    #endregion Finalize

    #region Methods

    /// <summary>
    /// Disposes of this class's resources.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      // After an explicit Dispose the finalizer is skipped, so Dispose(bool) runs at most once
      // through each path.
      GC.SuppressFinalize(this);
    }

    /// <summary internal= "true">
      /// A derived class should override Dispose(bool) if it has some resources
      /// that need to be explicitly freed.
      /// </summary>
      /// <param name= "disposing"></param>
    protected virtual void Dispose(bool disposing)
    {
      // The flag makes repeat calls harmless. Nothing else is released: mcr is static and stays
      // usable, so the wrapper methods keep working on a disposed object.
      if (! disposed)
      {
        disposed= true;
      }
    }
    
    /// <summary>
    /// Provides a single output, 0-input interface to the
    /// CAL_CalculCalibration M-function.
    /// </summary>
    /// <returns>Array of MATLAB class: double</returns>
    public MWArray CAL_CalculCalibration()
    {
      // Zero inputs are passed as an empty array, not null. The runtime looks the M-function up by
      // this string, so the string must match its name exactly even if the C# method is renamed.
      return mcr.EvaluateFunction("CAL_CalculCalibration", new MWArray[]{});
    }
    
    
    /// <summary>
    /// Provides a single output, 1-input interface to the
    /// CAL_CalculCalibration M-function.
    /// </summary>
    /// <param name= "Calibration_in1">Array of MATLAB class:
    /// double</param>
    /// <returns>Array of MATLAB class: double</returns>
    public MWArray CAL_CalculCalibration(MWArray Calibration_in1)
    {
      return mcr.EvaluateFunction("CAL_CalculCalibration", Calibration_in1);
    }
    
    /// <summary>
    /// Provides a multiple output, 0-input interface to the
    /// CAL_CalculCalibration M-function.
    /// </summary>
    /// <param name= "numArgsOut">The number of output arguments to
    /// return.</param>
    /// <returns>Array of length "numArgsOut" of MATLAB
    /// class: double</returns>
    public MWArray[] CAL_CalculCalibration(int numArgsOut)
    {
      // numArgsOut is passed through unchecked. Any limit on it comes from the M-function.
      return mcr.EvaluateFunction(numArgsOut, "CAL_CalculCalibration", new MWArray[]{});
    }
    
    /// <summary>
    /// Provides a multiple output, 1-input interface to the
    /// CAL_CalculCalibration M-function.
    /// </summary>
    /// <param name= "numArgsOut">The number of output arguments to
    /// return.</param>
    /// <param name= "Calibration_in1">Array of MATLAB class:
    /// double</param>
    /// <returns>Array of length "numArgsOut" of MATLAB
    /// class: double</returns>
    public MWArray[] CAL_CalculCalibration(int numArgsOut, MWArray Calibration_in1)
    {
      return mcr.EvaluateFunction(numArgsOut, "CAL_CalculCalibration", Calibration_in1);
    }
    
    /// <summary>
    /// Provides the standard 1-input interface to the
    /// CAL_CalculCalibration M-function.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to
    /// return</param>
    /// <param name= "argsOut">Array of MWArray output
    /// arguments</param> <param name= "argsIn">Array of MWArray input
    /// arguments</param>
    public void CAL_CalculCalibration(int numArgsOut, ref MWArray[] argsOut, MWArray[] argsIn)
    {
      // argsOut is passed by ref, so the caller's array variable can be replaced. argsIn is sent
      // as one array in M-function argument order.
      mcr.EvaluateFunction("CAL_CalculCalibration", numArgsOut, ref argsOut, argsIn);
    }
    /// <summary>
    /// Provides a single output, 0-input interface to the
    /// CAL_ExtractPattern M-function.
    /// </summary>
    /// <returns>Array of MATLAB class: double</returns>
    public MWArray CAL_ExtractPattern()
    {
      return mcr.EvaluateFunction("CAL_ExtractPattern", new MWArray[]{});
    }
    
    
    /// <summary>
    /// Provides a single output, 1-input interface to the
    /// CAL_ExtractPattern M-function.
    /// </summary>
    /// <param name= "Calibration_in1">Array of MATLAB class:
    /// double</param>
    /// <returns>Array of MATLAB class: double</returns>
    public MWArray CAL_ExtractPattern(MWArray Calibration_in1)
    {
      return mcr.EvaluateFunction("CAL_ExtractPattern", Calibration_in1);
    }
    
    /// <summary>
    /// Provides a multiple output, 0-input interface to the
    /// CAL_ExtractPattern M-function.
    /// </summary>
    /// <param name= "numArgsOut">The number of output arguments to
    /// return.</param>
    /// <returns>Array of length "numArgsOut" of MATLAB
    /// class: double</returns>
    public MWArray[] CAL_ExtractPattern(int numArgsOut)
    {
      return mcr.EvaluateFunction(numArgsOut, "CAL_ExtractPattern", new MWArray[]{});
    }
    
    /// <summary>
    /// Provides a multiple output, 1-input interface to the
    /// CAL_ExtractPattern M-function.
    /// </summary>
    /// <param name= "numArgsOut">The number of output arguments to
    /// return.</param>
    /// <param name= "Calibration_in1">Array of MATLAB class:
    /// double</param>
    /// <returns>Array of length "numArgsOut" of MATLAB
    /// class: double</returns>
    public MWArray[] CAL_ExtractPattern(int numArgsOut, MWArray Calibration_in1)
    {
      return mcr.EvaluateFunction(numArgsOut, "CAL_ExtractPattern", Calibration_in1);
    }
    
    /// <summary>
    /// Provides the standard 1-input interface to the
    /// CAL_ExtractPattern M-function.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to
    /// return</param>
    /// <param name= "argsOut">Array of MWArray output
    /// arguments</param> <param name= "argsIn">Array of MWArray input
    /// arguments</param>
    public void CAL_ExtractPattern(int numArgsOut, ref MWArray[] argsOut, MWArray[] argsIn)
    {
      mcr.EvaluateFunction("CAL_ExtractPattern", numArgsOut, ref argsOut, argsIn);
    }
    /// <summary>
    /// Provides a single output, 0-input interface to the
    /// CAL_LoadFromFile M-function.
    /// </summary>
    /// <returns>Array of MATLAB class: double</returns>
    public MWArray CAL_LoadFromFile()
    {
      return mcr.EvaluateFunction("CAL_LoadFromFile", new MWArray[]{});
    }
    
    
    /// <summary>
    /// Provides a single output, 1-input interface to the
    /// CAL_LoadFromFile M-function.
    /// </summary>
    /// <param name= "loadpath">Array of MATLAB class: double</param>
    /// <returns>Array of MATLAB class: double</returns>
    public MWArray CAL_LoadFromFile(MWArray loadpath)
    {
      return mcr.EvaluateFunction("CAL_LoadFromFile", loadpath);
    }
    
    /// <summary>
    /// Provides a multiple output, 0-input interface to the
    /// CAL_LoadFromFile M-function.
    /// </summary>
    /// <param name= "numArgsOut">The number of output arguments to
    /// return.</param>
    /// <returns>Array of length "numArgsOut" of MATLAB
    /// class: double</returns>
    public MWArray[] CAL_LoadFromFile(int numArgsOut)
    {
      return mcr.EvaluateFunction(numArgsOut, "CAL_LoadFromFile", new MWArray[]{});
    }
    
    /// <summary>
    /// Provides a multiple output, 1-input interface to the
    /// CAL_LoadFromFile M-function.
    /// </summary>
    /// <param name= "numArgsOut">The number of output arguments to
    /// return.</param>
    /// <param name= "loadpath">Array of MATLAB class: double</param>
    /// <returns>Array of length "numArgsOut" of MATLAB
    /// class: double</returns>
    public MWArray[] CAL_LoadFromFile(int numArgsOut, MWArray loadpath)
    {
      return mcr.EvaluateFunction(numArgsOut, "CAL_LoadFromFile", loadpath);
    }
    
    /// <summary>
    /// Provides the standard 1-input interface to the
    /// CAL_LoadFromFile M-function.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to
    /// return</param>
    /// <param name= "argsOut">Array of MWArray output
    /// arguments</param> <param name= "argsIn">Array of MWArray input
    /// arguments</param>
    public void CAL_LoadFromFile(int numArgsOut, ref MWArray[] argsOut, MWArray[] argsIn)
    {
      mcr.EvaluateFunction("CAL_LoadFromFile", numArgsOut, ref argsOut, argsIn);
    }
    /// <summary>
    /// Provides a single output, 0-input interface to the
    /// CAL_SetSystemDefault M-function.
    /// </summary>
    /// <returns>Array of MATLAB class: double</returns>
    public MWArray CAL_SetSystemDefault()
    {
      // Takes no inputs; the M-function always receives an empty argument list here.
      return mcr.EvaluateFunction("CAL_SetSystemDefault", new MWArray[]{});
    }
    
    /// <summary>
    /// Provides a multiple output, 0-input interface to the
    /// CAL_SetSystemDefault M-function.
    /// </summary>
    /// <param name= "numArgsOut">The number of output arguments to
    /// return.</param>
    /// <returns>Array of length "numArgsOut" of MATLAB
    /// class: double</returns>
    public MWArray[] CAL_SetSystemDefault(int numArgsOut)
    {
      return mcr.EvaluateFunction(numArgsOut, "CAL_SetSystemDefault", new MWArray[]{});
    }
    /// <summary>
    /// Provides the standard interface to the
    /// CAL_SetSystemDefault M-function.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to
    /// return</param>
    /// <param name= "argsOut">Array of MWArray output
    /// arguments</param> <param name= "argsIn">Array of MWArray input
    /// arguments</param>
    public void CAL_SetSystemDefault(int numArgsOut, ref MWArray[] argsOut, MWArray[] argsIn)
    {
      mcr.EvaluateFunction("CAL_SetSystemDefault", numArgsOut, ref argsOut, argsIn);
    }
    
    
    /// <summary> This method will cause a MATLAB figure window to behave as a modal dialog box.
    /// The method will not return until all the figure windows associated with this
    /// component have been closed.
    /// </summary>
    /// <remarks> An example of when this method is needed is:
    /// <para> 
    /// Scenario: a .NET assembly is running in a process also hosting the MATLAB
    /// main window.  If you want a figure to be modal, i.e. display a figure and
    /// wait until the user closes it before proceeding, you must use this method.
    /// Only one figure can be modal at a time. 
    /// </para>
    /// <para>
    /// For example:
    /// </para>
    /// <para>
    /// MyComponentInstance.Feval("figure"); // Open the figure window.
    /// </para>
    /// <para>
    /// MyComponentInstance.WaitForFiguresToDie(); // Block until the user closes figure.
    /// </para>
    /// </remarks>
    /// <example>
    /// NOTE: This example is designed to be added to the body of main() when the 
    /// -m option is used to generate a main() for your component.
    /// 
    /// <code> 
    /// 
    /// // Invoke one of this component's methods that will launch one or more figures.
    /// VALMEVIONet.CalibrationFunctions myComponent = new VALMEVIONet.CalibrationFunctions();
    /// myComponent.MyFunction();
    /// 
    /// // Wait here for all the figures to be closed before continuing.
    /// myComponent.WaitForFiguresToDie();
    /// </code> 
    /// </example>
    public void WaitForFiguresToDie()
    {
      // Blocks the calling thread until every figure of this runtime instance is closed. A UI
      // thread calling this stays frozen meanwhile.
      mcr.WaitForFiguresToDie();
    }
    #endregion Methods

    #region Class Members

    /// <summary>
    /// One runtime per class: each of the other wrapper classes holds its own static instance,
    /// built from the same archive name.
    /// </summary>
    private static MWMCR mcr= null;
    
    /// <summary>
    /// Kept per object while mcr is shared, so disposing one object does not affect other objects.
    /// </summary>
    private bool disposed= false;
    #endregion Class Members
  }
}
