namespace VALMEVIONet
{
  using System;
  using System.Reflection;
  using System.IO;
  using MathWorks.MATLAB.NET.Arrays;
  using MathWorks.MATLAB.NET.Utility;

  /// <summary>
  /// The ReferenceFunctions class provides a CLS compliant interface to the M-functions contained in the files:
  /// REF_Determine.m REF_FindTarget.m REF_LoadFromFile.m REF_SaveToFile.m
  /// REF_SetSystemDefault.m
  /// </summary>
  /// <remarks>
  /// @Version 1.0
  /// </remarks>
  public class ReferenceFunctions : IDisposable
  {
    #region Constructors

    /// <summary internal= "true">
      /// The static constructor instantiates and initializes the MATLAB Compiler Runtime
      /// instance.
      /// </summary>
    static ReferenceFunctions()
    {
      // Runs once per AppDomain, before the first use of ReferenceFunctions. An exception here
      // makes the whole class unusable from then on: each later access throws a
      // TypeInitializationException.
      if (MWMCR.MCRAppInitialized)
      {
        Assembly assembly= Assembly.GetExecutingAssembly();
        
        string ctfFilePath= assembly.Location;
        
        // Only a backslash is recognised. For "C:\app\VALMEVIONet.dll" (length 17), the last backslash
        // is at index 6.
        int lastDelimiter= ctfFilePath.LastIndexOf(@"\");
        
        // Remove(6, 11) cuts the separator and file name, leaving "C:\app" as the folder passed to
        // the runtime.
        ctfFilePath= ctfFilePath.Remove(lastDelimiter, (ctfFilePath.Length - lastDelimiter));
        
        // Used as a substring test, so any resource whose name ends in or contains "VALMEVIONet.ctf"
        // matches.
        string ctfFileName = "VALMEVIONet.ctf";

        // Remains null if no resource matches; MWMCR then receives null for the stream.
        Stream embeddedCtfStream= null;
        
        String[] resourceStrings = assembly.GetManifestResourceNames();
        
        foreach (String name in resourceStrings)
        {
          if (name.Contains(ctfFileName))
          {
            embeddedCtfStream = assembly.GetManifestResourceStream(name);
            // Stops at the first match, so only one stream is ever opened.
            break;
          }
        }
        // This instance lives in a static field shared by all ReferenceFunctions objects. It is
        // separate from the instances held by the other wrapper classes.
        mcr= new MWMCR("",
                       ctfFilePath, embeddedCtfStream, true);
      }
      else
      {
        // Surfaces to callers wrapped in a TypeInitializationException, not as an
        // ApplicationException.
        throw new ApplicationException("MWArray assembly could not be initialized");
      }
    }
    /// <summary>
    /// Constructs a new instance of the ReferenceFunctions class.
    /// </summary>
    public ReferenceFunctions()
    {
    }
    #endregion Constructors

    #region Finalize

    /// <summary internal= "true">
      /// Class destructor called by the CLR garbage collector.
      /// </summary>
    ~ReferenceFunctions()
    {
      // Only runs when Dispose was not called, because Dispose suppresses finalization.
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
      // Suppressing finalization after Dispose(true) keeps the finalizer from calling
      // Dispose(false) later.
      GC.SuppressFinalize(this);
    }

    /// <summary internal= "true">
      /// A derived class should override Dispose(bool) if it has some resources
      /// that need to be explicitly freed.
      /// </summary>
      /// <param name= "disposing"></param>
    protected virtual void Dispose(bool disposing)
    {
      // Guards against repeat calls. Only the flag changes: the shared mcr is not released, and
      // the wrapper methods still work afterwards.
      if (! disposed)
      {
        disposed= true;
      }
    }
    
    /// <summary>
    /// Provides a single output, 0-input interface to the
    /// REF_Determine M-function.
    /// </summary>
    /// <returns>Array of MATLAB class: double</returns>
    public MWArray REF_Determine()
    {
      // Zero inputs go as an empty array, not null. The string is the lookup key in the runtime
      // and must equal the M-function name exactly.
      return mcr.EvaluateFunction("REF_Determine", new MWArray[]{});
    }
    
    
    /// <summary>
    /// Provides a single output, 1-input interface to the
    /// REF_Determine M-function.
    /// </summary>
    /// <param name= "Reference_in1">Array of MATLAB class: double
    /// </param>
    /// <returns>Array of MATLAB class: double</returns>
    public MWArray REF_Determine(MWArray Reference_in1)
    {
      return mcr.EvaluateFunction("REF_Determine", Reference_in1);
    }
    
    
    /// <summary>
    /// Provides a single output, 2-input interface to the
    /// REF_Determine M-function.
    /// </summary>
    /// <param name= "Reference_in1">Array of MATLAB class: double
    /// </param>
    /// <param name= "Calibration">Array of MATLAB class: double
    /// </param> <returns>Array of MATLAB class: double</returns>
    public MWArray REF_Determine(MWArray Reference_in1, MWArray Calibration)
    {
      // Arguments are positional. Reference_in1 is first and Calibration second, and swapping them
      // changes what the M-function receives.
      return mcr.EvaluateFunction("REF_Determine", Reference_in1, Calibration);
    }
    
    /// <summary>
    /// Provides a multiple output, 0-input interface to the
    /// REF_Determine M-function.
    /// </summary>
    /// <param name= "numArgsOut">The number of output arguments to
    /// return.</param>
    /// <returns>Array of length "numArgsOut" of MATLAB
    /// class: double</returns>
    public MWArray[] REF_Determine(int numArgsOut)
    {
      return mcr.EvaluateFunction(numArgsOut, "REF_Determine", new MWArray[]{});
    }
    
    /// <summary>
    /// Provides a multiple output, 1-input interface to the
    /// REF_Determine M-function.
    /// </summary>
    /// <param name= "numArgsOut">The number of output arguments to
    /// return.</param>
    /// <param name= "Reference_in1">Array of MATLAB class: double
    /// </param>
    /// <returns>Array of length "numArgsOut" of MATLAB
    /// class: double</returns>
    public MWArray[] REF_Determine(int numArgsOut, MWArray Reference_in1)
    {
      return mcr.EvaluateFunction(numArgsOut, "REF_Determine", Reference_in1);
    }
    
    /// <summary>
    /// Provides a multiple output, 2-input interface to the
    /// REF_Determine M-function.
    /// </summary>
    /// <param name= "numArgsOut">The number of output arguments to
    /// return.</param>
    /// <param name= "Reference_in1">Array of MATLAB class: double
    /// </param> <param name= "Calibration">Array of MATLAB class:
    /// double</param>
    /// <returns>Array of length "numArgsOut" of MATLAB
    /// class: double</returns>
    public MWArray[] REF_Determine(int numArgsOut, MWArray Reference_in1, MWArray Calibration)
    {
      // Same positional order as the single-output form: Reference_in1 and then Calibration.
      // numArgsOut is passed through unchecked.
      return mcr.EvaluateFunction(numArgsOut, "REF_Determine", Reference_in1, Calibration);
    }
    
    /// <summary>
    /// Provides the standard 1-input interface to the REF_Determine
    /// M-function.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to
    /// return</param>
    /// <param name= "argsOut">Array of MWArray output
    /// arguments</param> <param name= "argsIn">Array of MWArray input
    /// arguments</param>
    public void REF_Determine(int numArgsOut, ref MWArray[] argsOut, MWArray[] argsIn)
    {
      // argsOut is by ref, so the runtime may replace the caller's array. argsIn must already be
      // in M-function argument order.
      mcr.EvaluateFunction("REF_Determine", numArgsOut, ref argsOut, argsIn);
    }
    /// <summary>
    /// Provides a single output, 0-input interface to the
    /// REF_FindTarget M-function.
    /// </summary>
    /// <returns>Array of MATLAB class: double</returns>
    public MWArray REF_FindTarget()
    {
      return mcr.EvaluateFunction("REF_FindTarget", new MWArray[]{});
    }
    
    
    /// <summary>
    /// Provides a single output, 1-input interface to the
    /// REF_FindTarget M-function.
    /// </summary>
    /// <param name= "Reference_in1">Array of MATLAB class: double
    /// </param>
    /// <returns>Array of MATLAB class: double</returns>
    public MWArray REF_FindTarget(MWArray Reference_in1)
    {
      return mcr.EvaluateFunction("REF_FindTarget", Reference_in1);
    }
    
    /// <summary>
    /// Provides a multiple output, 0-input interface to the
    /// REF_FindTarget M-function.
    /// </summary>
    /// <param name= "numArgsOut">The number of output arguments to
    /// return.</param>
    /// <returns>Array of length "numArgsOut" of MATLAB
    /// class: double</returns>
    public MWArray[] REF_FindTarget(int numArgsOut)
    {
      return mcr.EvaluateFunction(numArgsOut, "REF_FindTarget", new MWArray[]{});
    }
    
    /// <summary>
    /// Provides a multiple output, 1-input interface to the
    /// REF_FindTarget M-function.
    /// </summary>
    /// <param name= "numArgsOut">The number of output arguments to
    /// return.</param>
    /// <param name= "Reference_in1">Array of MATLAB class: double
    /// </param>
    /// <returns>Array of length "numArgsOut" of MATLAB
    /// class: double</returns>
    public MWArray[] REF_FindTarget(int numArgsOut, MWArray Reference_in1)
    {
      return mcr.EvaluateFunction(numArgsOut, "REF_FindTarget", Reference_in1);
    }
    
    /// <summary>
    /// Provides the standard 1-input interface to the REF_FindTarget
    /// M-function.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to
    /// return</param>
    /// <param name= "argsOut">Array of MWArray output
    /// arguments</param> <param name= "argsIn">Array of MWArray input
    /// arguments</param>
    public void REF_FindTarget(int numArgsOut, ref MWArray[] argsOut, MWArray[] argsIn)
    {
      mcr.EvaluateFunction("REF_FindTarget", numArgsOut, ref argsOut, argsIn);
    }
    /// <summary>
    /// Provides a single output, 0-input interface to the
    /// REF_LoadFromFile M-function.
    /// </summary>
    /// <returns>Array of MATLAB class: double</returns>
    public MWArray REF_LoadFromFile()
    {
      return mcr.EvaluateFunction("REF_LoadFromFile", new MWArray[]{});
    }
    
    
    /// <summary>
    /// Provides a single output, 1-input interface to the
    /// REF_LoadFromFile M-function.
    /// </summary>
    /// <param name= "loadpath">Array of MATLAB class: double</param>
    /// <returns>Array of MATLAB class: double</returns>
    public MWArray REF_LoadFromFile(MWArray loadpath)
    {
      return mcr.EvaluateFunction("REF_LoadFromFile", loadpath);
    }
    
    /// <summary>
    /// Provides a multiple output, 0-input interface to the
    /// REF_LoadFromFile M-function.
    /// </summary>
    /// <param name= "numArgsOut">The number of output arguments to
    /// return.</param>
    /// <returns>Array of length "numArgsOut" of MATLAB
    /// class: double</returns>
    public MWArray[] REF_LoadFromFile(int numArgsOut)
    {
      return mcr.EvaluateFunction(numArgsOut, "REF_LoadFromFile", new MWArray[]{});
    }
    
    /// <summary>
    /// Provides a multiple output, 1-input interface to the
    /// REF_LoadFromFile M-function.
    /// </summary>
    /// <param name= "numArgsOut">The number of output arguments to
    /// return.</param>
    /// <param name= "loadpath">Array of MATLAB class: double</param>
    /// <returns>Array of length "numArgsOut" of MATLAB
    /// class: double</returns>
    public MWArray[] REF_LoadFromFile(int numArgsOut, MWArray loadpath)
    {
      return mcr.EvaluateFunction(numArgsOut, "REF_LoadFromFile", loadpath);
    }
    
    /// <summary>
    /// Provides the standard 1-input interface to the
    /// REF_LoadFromFile M-function.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to
    /// return</param>
    /// <param name= "argsOut">Array of MWArray output
    /// arguments</param> <param name= "argsIn">Array of MWArray input
    /// arguments</param>
    public void REF_LoadFromFile(int numArgsOut, ref MWArray[] argsOut, MWArray[] argsIn)
    {
      mcr.EvaluateFunction("REF_LoadFromFile", numArgsOut, ref argsOut, argsIn);
    }
    /// <summary>
    /// Provides a single output, 0-input interface to the
    /// REF_SaveToFile M-function.
    /// </summary>
    public void REF_SaveToFile()
    {
      // Requests zero outputs, so the method has nothing to return; only the side effect of the
      // M-function remains.
      mcr.EvaluateFunction(0, "REF_SaveToFile", new MWArray[]{});
    }
    
    
    /// <summary>
    /// Provides a single output, 1-input interface to the
    /// REF_SaveToFile M-function.
    /// </summary>
    /// <param name= "Reference">Array of MATLAB class: double</param>
    public void REF_SaveToFile(MWArray Reference)
    {
      // Zero outputs are requested; Reference is the only argument passed.
      mcr.EvaluateFunction(0, "REF_SaveToFile", Reference);
    }
    
    /// <summary>
    /// Provides a multiple output, 0-input interface to the
    /// REF_SaveToFile M-function.
    /// </summary>
    /// <param name= "numArgsOut">The number of output arguments to
    /// return.</param>
    /// <returns>Array of length "numArgsOut" of MATLAB
    /// class: double</returns>
    public MWArray[] REF_SaveToFile(int numArgsOut)
    {
      // Unlike the void forms, the caller chooses how many outputs to request from the same save
      // function.
      return mcr.EvaluateFunction(numArgsOut, "REF_SaveToFile", new MWArray[]{});
    }
    
    /// <summary>
    /// Provides a multiple output, 1-input interface to the
    /// REF_SaveToFile M-function.
    /// </summary>
    /// <param name= "numArgsOut">The number of output arguments to
    /// return.</param>
    /// <param name= "Reference">Array of MATLAB class: double</param>
    /// <returns>Array of length "numArgsOut" of MATLAB
    /// class: double</returns>
    public MWArray[] REF_SaveToFile(int numArgsOut, MWArray Reference)
    {
      // Same call as the void form, except that numArgsOut comes from the caller.
      return mcr.EvaluateFunction(numArgsOut, "REF_SaveToFile", Reference);
    }
    /// <summary>
    /// Provides a single output, 0-input interface to the
    /// REF_SetSystemDefault M-function.
    /// </summary>
    /// <returns>Array of MATLAB class: double</returns>
    public MWArray REF_SetSystemDefault()
    {
      // Called with an empty argument list; this M-function takes no inputs through any overload
      // here.
      return mcr.EvaluateFunction("REF_SetSystemDefault", new MWArray[]{});
    }
    
    /// <summary>
    /// Provides a multiple output, 0-input interface to the
    /// REF_SetSystemDefault M-function.
    /// </summary>
    /// <param name= "numArgsOut">The number of output arguments to
    /// return.</param>
    /// <returns>Array of length "numArgsOut" of MATLAB
    /// class: double</returns>
    public MWArray[] REF_SetSystemDefault(int numArgsOut)
    {
      return mcr.EvaluateFunction(numArgsOut, "REF_SetSystemDefault", new MWArray[]{});
    }
    /// <summary>
    /// Provides the standard interface to the
    /// REF_SetSystemDefault M-function.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to
    /// return</param>
    /// <param name= "argsOut">Array of MWArray output
    /// arguments</param> <param name= "argsIn">Array of MWArray input
    /// arguments</param>
    public void REF_SetSystemDefault(int numArgsOut, ref MWArray[] argsOut, MWArray[] argsIn)
    {
      // argsOut is by ref and can be replaced. argsIn is forwarded as given, even though the other
      // overloads pass no inputs.
      mcr.EvaluateFunction("REF_SetSystemDefault", numArgsOut, ref argsOut, argsIn);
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
      // Blocks the calling thread until every figure of this runtime instance is closed. On a UI
      // thread, the interface freezes until then.
      mcr.WaitForFiguresToDie();
    }
    #endregion Methods

    #region Class Members

    /// <summary>
    /// Set only by the static constructor. Because it is static, every instance and every method
    /// call goes through this one runtime.
    /// </summary>
    private static MWMCR mcr= null;
    
    private bool disposed= false;
    #endregion Class Members
  }
}
