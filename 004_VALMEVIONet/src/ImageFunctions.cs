namespace VALMEVIONet
{
  using System;
  using System.Reflection;
  using System.IO;
  using MathWorks.MATLAB.NET.Arrays;
  using MathWorks.MATLAB.NET.Utility;

  /// <summary>
  /// The ImageFunctions class provides a CLS compliant interface to the M-functions contained in the files:
  /// IMG_SaveToFile.m IMG_SetSystemDefault.m
  /// </summary>
  /// <remarks>
  /// @Version 1.0
  /// </remarks>
  public class ImageFunctions : IDisposable
  {
    #region Constructors

    /// <summary internal= "true">
      /// The static constructor instantiates and initializes the MATLAB Compiler Runtime
      /// instance.
      /// </summary>
    static ImageFunctions()
    {
      // Runs once, before the first use of ImageFunctions. A throw here makes every later use fail
      // with a TypeInitializationException.
      if (MWMCR.MCRAppInitialized)
      {
        Assembly assembly= Assembly.GetExecutingAssembly();
        
        string ctfFilePath= assembly.Location;
        
        // Only a backslash counts. For "C:\app\VALMEVIONet.dll" (length 17), it is at index 6.
        int lastDelimiter= ctfFilePath.LastIndexOf(@"\");
        
        // Remove(6, 11) leaves the folder "C:\app" for the runtime.
        ctfFilePath= ctfFilePath.Remove(lastDelimiter, (ctfFilePath.Length - lastDelimiter));
        
        string ctfFileName = "VALMEVIONet.ctf";

        // Stays null when no resource name contains "VALMEVIONet.ctf", and is then passed as null.
        Stream embeddedCtfStream= null;
        
        String[] resourceStrings = assembly.GetManifestResourceNames();
        
        foreach (String name in resourceStrings)
        {
          if (name.Contains(ctfFileName))
          {
            embeddedCtfStream = assembly.GetManifestResourceStream(name);
            // The first match wins and the loop stops.
            break;
          }
        }
        // Stored statically, so all ImageFunctions objects share this one runtime.
        mcr= new MWMCR("",
                       ctfFilePath, embeddedCtfStream, true);
      }
      else
      {
        // Reaches callers wrapped in a TypeInitializationException.
        throw new ApplicationException("MWArray assembly could not be initialized");
      }
    }
    /// <summary>
    /// Constructs a new instance of the ImageFunctions class.
    /// </summary>
    public ImageFunctions()
    {
    }
    #endregion Constructors

    #region Finalize

    /// <summary internal= "true">
      /// Class destructor called by the CLR garbage collector.
      /// </summary>
    ~ImageFunctions()
    {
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
      // Keeps the finalizer from running after an explicit Dispose.
      GC.SuppressFinalize(this);
    }

    /// <summary internal= "true">
      /// A derived class should override Dispose(bool) if it has some resources
      /// that need to be explicitly freed.
      /// </summary>
      /// <param name= "disposing"></param>
    protected virtual void Dispose(bool disposing)
    {
      if (! disposed)
      {
        // Only sets the flag. The shared mcr stays in use, and the wrapper methods keep working
        // after disposal.
        disposed= true;
      }
    }
    
    /// <summary>
    /// Provides a single output, 0-input interface to the
    /// IMG_SaveToFile M-function.
    /// </summary>
    public void IMG_SaveToFile()
    {
      // Zero outputs are requested, so nothing is returned. The string must match the M-function
      // name exactly.
      mcr.EvaluateFunction(0, "IMG_SaveToFile", new MWArray[]{});
    }
    
    
    /// <summary>
    /// Provides a single output, 1-input interface to the
    /// IMG_SaveToFile M-function.
    /// </summary>
    /// <param name= "Image">Array of MATLAB class: double</param>
    public void IMG_SaveToFile(MWArray Image)
    {
      // Image is passed as the only argument, with zero outputs requested.
      mcr.EvaluateFunction(0, "IMG_SaveToFile", Image);
    }
    
    /// <summary>
    /// Provides a multiple output, 0-input interface to the
    /// IMG_SaveToFile M-function.
    /// </summary>
    /// <param name= "numArgsOut">The number of output arguments to
    /// return.</param>
    /// <returns>Array of length "numArgsOut" of MATLAB
    /// class: double</returns>
    public MWArray[] IMG_SaveToFile(int numArgsOut)
    {
      return mcr.EvaluateFunction(numArgsOut, "IMG_SaveToFile", new MWArray[]{});
    }
    
    /// <summary>
    /// Provides a multiple output, 1-input interface to the
    /// IMG_SaveToFile M-function.
    /// </summary>
    /// <param name= "numArgsOut">The number of output arguments to
    /// return.</param>
    /// <param name= "Image">Array of MATLAB class: double</param>
    /// <returns>Array of length "numArgsOut" of MATLAB
    /// class: double</returns>
    public MWArray[] IMG_SaveToFile(int numArgsOut, MWArray Image)
    {
      return mcr.EvaluateFunction(numArgsOut, "IMG_SaveToFile", Image);
    }
    /// <summary>
    /// Provides a single output, 0-input interface to the
    /// IMG_SetSystemDefault M-function.
    /// </summary>
    /// <returns>Array of MATLAB class: double</returns>
    public MWArray IMG_SetSystemDefault()
    {
      // Called with an empty argument list, not null.
      return mcr.EvaluateFunction("IMG_SetSystemDefault", new MWArray[]{});
    }
    
    /// <summary>
    /// Provides a multiple output, 0-input interface to the
    /// IMG_SetSystemDefault M-function.
    /// </summary>
    /// <param name= "numArgsOut">The number of output arguments to
    /// return.</param>
    /// <returns>Array of length "numArgsOut" of MATLAB
    /// class: double</returns>
    public MWArray[] IMG_SetSystemDefault(int numArgsOut)
    {
      return mcr.EvaluateFunction(numArgsOut, "IMG_SetSystemDefault", new MWArray[]{});
    }
    /// <summary>
    /// Provides the standard interface to the
    /// IMG_SetSystemDefault M-function.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to
    /// return</param>
    /// <param name= "argsOut">Array of MWArray output
    /// arguments</param> <param name= "argsIn">Array of MWArray input
    /// arguments</param>
    public void IMG_SetSystemDefault(int numArgsOut, ref MWArray[] argsOut, MWArray[] argsIn)
    {
      mcr.EvaluateFunction("IMG_SetSystemDefault", numArgsOut, ref argsOut, argsIn);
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
      // Blocks the calling thread until every figure of this runtime instance is closed.
      mcr.WaitForFiguresToDie();
    }
    #endregion Methods

    #region Class Members

    private static MWMCR mcr= null;
    
    private bool disposed= false;
    #endregion Class Members
  }
}
