namespace VALMEVIONet
{
  using System;
  using System.Reflection;
  using System.IO;
  using MathWorks.MATLAB.NET.Arrays;
  using MathWorks.MATLAB.NET.Utility;

  /// <summary>
  /// The ProbeFunctions class provides a CLS compliant interface to the M-functions contained in the files:
  /// PRB_LoadFromFile.m PRB_SaveToFile.m PRB_SetSystemDefault.m
  /// PRB_Train.m
  /// </summary>
  /// <remarks>
  /// @Version 1.0
  /// </remarks>
  public class ProbeFunctions : IDisposable
  {
    #region Constructors

    /// <summary internal= "true">
      /// The static constructor instantiates and initializes the MATLAB Compiler Runtime
      /// instance.
      /// </summary>
    static ProbeFunctions()
    {
      // Runs once, before the first use of ProbeFunctions. If it throws, each later use of the
      // class throws a TypeInitializationException, so this check must stay first.
      if (MWMCR.MCRAppInitialized)
      {
        Assembly assembly= Assembly.GetExecutingAssembly();
        
        string ctfFilePath= assembly.Location;
        
        // Only a backslash is treated as separator. For "C:\app\VALMEVIONet.dll" (length 17), it is
        // found at index 6.
        int lastDelimiter= ctfFilePath.LastIndexOf(@"\");
        
        // Remove(6, 11) removes "\VALMEVIONet.dll", leaving the folder "C:\app" for the runtime.
        ctfFilePath= ctfFilePath.Remove(lastDelimiter, (ctfFilePath.Length - lastDelimiter));
        
        // Compared as a substring of resource names, so a prefixed name such as one with a
        // namespace in front still matches.
        string ctfFileName = "VALMEVIONet.ctf";

        // Left null when no embedded resource matches, and passed to MWMCR as null.
        Stream embeddedCtfStream= null;
        
        String[] resourceStrings = assembly.GetManifestResourceNames();
        
        foreach (String name in resourceStrings)
        {
          if (name.Contains(ctfFileName))
          {
            embeddedCtfStream = assembly.GetManifestResourceStream(name);
            // The first match is used and the loop stops, so at most one stream is opened.
            break;
          }
        }
        // Stored statically: all ProbeFunctions objects share this runtime, apart from the ones
        // held by the other wrapper classes.
        mcr= new MWMCR("",
                       ctfFilePath, embeddedCtfStream, true);
      }
      else
      {
        // Callers see this wrapped in a TypeInitializationException.
        throw new ApplicationException("MWArray assembly could not be initialized");
      }
    }
    /// <summary>
    /// Constructs a new instance of the ProbeFunctions class.
    /// </summary>
    public ProbeFunctions()
    {
    }
    #endregion Constructors

    #region Finalize

    /// <summary internal= "true">
      /// Class destructor called by the CLR garbage collector.
      /// </summary>
    ~ProbeFunctions()
    {
      // Reached only if Dispose was never called on this object.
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
      // Prevents the finalizer from running after an explicit Dispose.
      GC.SuppressFinalize(this);
    }

    /// <summary internal= "true">
      /// A derived class should override Dispose(bool) if it has some resources
      /// that need to be explicitly freed.
      /// </summary>
      /// <param name= "disposing"></param>
    protected virtual void Dispose(bool disposing)
    {
      // Makes repeat calls harmless. The static mcr is not released, so the wrapper methods remain
      // callable after disposal.
      if (! disposed)
      {
        disposed= true;
      }
    }
    
    /// <summary>
    /// Provides a single output, 0-input interface to the
    /// PRB_LoadFromFile M-function.
    /// </summary>
    /// <returns>Array of MATLAB class: double</returns>
    public MWArray PRB_LoadFromFile()
    {
      // Zero inputs go as an empty array, not null. The string must match the M-function name
      // exactly, because the runtime looks the function up by it.
      return mcr.EvaluateFunction("PRB_LoadFromFile", new MWArray[]{});
    }
    
    
    /// <summary>
    /// Provides a single output, 1-input interface to the
    /// PRB_LoadFromFile M-function.
    /// </summary>
    /// <param name= "loadpath">Array of MATLAB class: double</param>
    /// <returns>Array of MATLAB class: double</returns>
    public MWArray PRB_LoadFromFile(MWArray loadpath)
    {
      return mcr.EvaluateFunction("PRB_LoadFromFile", loadpath);
    }
    
    /// <summary>
    /// Provides a multiple output, 0-input interface to the
    /// PRB_LoadFromFile M-function.
    /// </summary>
    /// <param name= "numArgsOut">The number of output arguments to
    /// return.</param>
    /// <returns>Array of length "numArgsOut" of MATLAB
    /// class: double</returns>
    public MWArray[] PRB_LoadFromFile(int numArgsOut)
    {
      return mcr.EvaluateFunction(numArgsOut, "PRB_LoadFromFile", new MWArray[]{});
    }
    
    /// <summary>
    /// Provides a multiple output, 1-input interface to the
    /// PRB_LoadFromFile M-function.
    /// </summary>
    /// <param name= "numArgsOut">The number of output arguments to
    /// return.</param>
    /// <param name= "loadpath">Array of MATLAB class: double</param>
    /// <returns>Array of length "numArgsOut" of MATLAB
    /// class: double</returns>
    public MWArray[] PRB_LoadFromFile(int numArgsOut, MWArray loadpath)
    {
      return mcr.EvaluateFunction(numArgsOut, "PRB_LoadFromFile", loadpath);
    }
    
    /// <summary>
    /// Provides the standard 1-input interface to the
    /// PRB_LoadFromFile M-function.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to
    /// return</param>
    /// <param name= "argsOut">Array of MWArray output
    /// arguments</param> <param name= "argsIn">Array of MWArray input
    /// arguments</param>
    public void PRB_LoadFromFile(int numArgsOut, ref MWArray[] argsOut, MWArray[] argsIn)
    {
      mcr.EvaluateFunction("PRB_LoadFromFile", numArgsOut, ref argsOut, argsIn);
    }
    /// <summary>
    /// Provides a single output, 0-input interface to the
    /// PRB_SaveToFile M-function.
    /// </summary>
    public void PRB_SaveToFile()
    {
      // Asks for zero outputs, so nothing is returned to the caller.
      mcr.EvaluateFunction(0, "PRB_SaveToFile", new MWArray[]{});
    }
    
    
    /// <summary>
    /// Provides a single output, 1-input interface to the
    /// PRB_SaveToFile M-function.
    /// </summary>
    /// <param name= "Probe">Array of MATLAB class: double</param>
    public void PRB_SaveToFile(MWArray Probe)
    {
      // Zero outputs are requested; Probe is passed as the single argument.
      mcr.EvaluateFunction(0, "PRB_SaveToFile", Probe);
    }
    
    /// <summary>
    /// Provides a multiple output, 0-input interface to the
    /// PRB_SaveToFile M-function.
    /// </summary>
    /// <param name= "numArgsOut">The number of output arguments to
    /// return.</param>
    /// <returns>Array of length "numArgsOut" of MATLAB
    /// class: double</returns>
    public MWArray[] PRB_SaveToFile(int numArgsOut)
    {
      // Same save function as the void form, but the caller sets how many outputs to request.
      return mcr.EvaluateFunction(numArgsOut, "PRB_SaveToFile", new MWArray[]{});
    }
    
    /// <summary>
    /// Provides a multiple output, 1-input interface to the
    /// PRB_SaveToFile M-function.
    /// </summary>
    /// <param name= "numArgsOut">The number of output arguments to
    /// return.</param>
    /// <param name= "Probe">Array of MATLAB class: double</param>
    /// <returns>Array of length "numArgsOut" of MATLAB
    /// class: double</returns>
    public MWArray[] PRB_SaveToFile(int numArgsOut, MWArray Probe)
    {
      return mcr.EvaluateFunction(numArgsOut, "PRB_SaveToFile", Probe);
    }
    /// <summary>
    /// Provides a single output, 0-input interface to the
    /// PRB_SetSystemDefault M-function.
    /// </summary>
    /// <returns>Array of MATLAB class: double</returns>
    public MWArray PRB_SetSystemDefault()
    {
      return mcr.EvaluateFunction("PRB_SetSystemDefault", new MWArray[]{});
    }
    
    /// <summary>
    /// Provides a multiple output, 0-input interface to the
    /// PRB_SetSystemDefault M-function.
    /// </summary>
    /// <param name= "numArgsOut">The number of output arguments to
    /// return.</param>
    /// <returns>Array of length "numArgsOut" of MATLAB
    /// class: double</returns>
    public MWArray[] PRB_SetSystemDefault(int numArgsOut)
    {
      return mcr.EvaluateFunction(numArgsOut, "PRB_SetSystemDefault", new MWArray[]{});
    }
    /// <summary>
    /// Provides the standard interface to the
    /// PRB_SetSystemDefault M-function.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to
    /// return</param>
    /// <param name= "argsOut">Array of MWArray output
    /// arguments</param> <param name= "argsIn">Array of MWArray input
    /// arguments</param>
    public void PRB_SetSystemDefault(int numArgsOut, ref MWArray[] argsOut, MWArray[] argsIn)
    {
      mcr.EvaluateFunction("PRB_SetSystemDefault", numArgsOut, ref argsOut, argsIn);
    }
    /// <summary>
    /// Provides a single output, 0-input interface to the
    /// PRB_Train M-function.
    /// </summary>
    /// <returns>Array of MATLAB class: double</returns>
    public MWArray PRB_Train()
    {
      return mcr.EvaluateFunction("PRB_Train", new MWArray[]{});
    }
    
    
    /// <summary>
    /// Provides a single output, 1-input interface to the PRB_Train
    /// M-function.
    /// </summary>
    /// <param name= "Probe_in1">Array of MATLAB class: double</param>
    /// <returns>Array of MATLAB class: double</returns>
    public MWArray PRB_Train(MWArray Probe_in1)
    {
      return mcr.EvaluateFunction("PRB_Train", Probe_in1);
    }
    
    
    /// <summary>
    /// Provides a single output, 2-input interface to the PRB_Train
    /// M-function.
    /// </summary>
    /// <param name= "Probe_in1">Array of MATLAB class: double</param>
    /// <param name= "Calibration">Array of MATLAB class: double</param>
    /// <returns>Array of MATLAB class: double</returns>
    public MWArray PRB_Train(MWArray Probe_in1, MWArray Calibration)
    {
      // Positional: Probe_in1 is first and Calibration second. Swapping them changes what the
      // M-function receives.
      return mcr.EvaluateFunction("PRB_Train", Probe_in1, Calibration);
    }
    
    /// <summary>
    /// Provides a multiple output, 0-input interface to the
    /// PRB_Train M-function.
    /// </summary>
    /// <param name= "numArgsOut">The number of output arguments to
    /// return.</param>
    /// <returns>Array of length "numArgsOut" of MATLAB
    /// class: double</returns>
    public MWArray[] PRB_Train(int numArgsOut)
    {
      return mcr.EvaluateFunction(numArgsOut, "PRB_Train", new MWArray[]{});
    }
    
    /// <summary>
    /// Provides a multiple output, 1-input interface to the
    /// PRB_Train M-function.
    /// </summary>
    /// <param name= "numArgsOut">The number of output arguments to
    /// return.</param>
    /// <param name= "Probe_in1">Array of MATLAB class: double</param>
    /// <returns>Array of length "numArgsOut" of MATLAB
    /// class: double</returns>
    public MWArray[] PRB_Train(int numArgsOut, MWArray Probe_in1)
    {
      return mcr.EvaluateFunction(numArgsOut, "PRB_Train", Probe_in1);
    }
    
    /// <summary>
    /// Provides a multiple output, 2-input interface to the
    /// PRB_Train M-function.
    /// </summary>
    /// <param name= "numArgsOut">The number of output arguments to
    /// return.</param>
    /// <param name= "Probe_in1">Array of MATLAB class: double</param>
    /// <param name= "Calibration">Array of MATLAB class: double</param>
    /// <returns>Array of length "numArgsOut" of MATLAB
    /// class: double</returns>
    public MWArray[] PRB_Train(int numArgsOut, MWArray Probe_in1, MWArray Calibration)
    {
      // Same argument order as the single-output form. numArgsOut is passed through unchecked.
      return mcr.EvaluateFunction(numArgsOut, "PRB_Train", Probe_in1, Calibration);
    }
    
    /// <summary>
    /// Provides the standard 1-input interface to the PRB_Train
    /// M-function.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to
    /// return</param>
    /// <param name= "argsOut">Array of MWArray output
    /// arguments</param> <param name= "argsIn">Array of MWArray input
    /// arguments</param>
    public void PRB_Train(int numArgsOut, ref MWArray[] argsOut, MWArray[] argsIn)
    {
      // argsOut is by ref, so the caller's array can be replaced. argsIn must be in M-function
      // argument order.
      mcr.EvaluateFunction("PRB_Train", numArgsOut, ref argsOut, argsIn);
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
      // Blocks the calling thread until all figures of this runtime instance are closed.
      mcr.WaitForFiguresToDie();
    }
    #endregion Methods

    #region Class Members

    /// <summary>
    /// Assigned only in the static constructor and shared by every instance of this class.
    /// </summary>
    private static MWMCR mcr= null;
    
    private bool disposed= false;
    #endregion Class Members
  }
}
