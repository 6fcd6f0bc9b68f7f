using MathWorks.MATLAB.NET.Arrays;
using MathWorks.MATLAB.NET.Utility;
using System;
using System.Reflection;
using System.IO;

namespace VALMEVIONet
{
  /// <summary>
  /// The ValmevioMatlabBridge class provides a CLS compliant, MWArray interface to the M-functions
  /// contained in the files:
  /// <newpara>
  ///   EXT_3D.m
  /// </newpara>
  /// <newpara>
  ///   EXT_Extract.m
  /// </newpara>
  /// <newpara>
  ///   EXT_SetSystemDefault.m
  /// </newpara>
  /// <newpara>
  ///   EZ_F_MapAlign.m
  /// </newpara>
  /// <newpara>
  ///   EZ_F_SortGrid.m
  /// </newpara>
  /// <newpara>
  ///   VALMEVIO_PixelTo3D.m
  /// </newpara>
  /// </summary>
  /// <remarks>
  /// @Version 0.0.0.0
  /// </remarks>
  public class ValmevioMatlabBridge : IDisposable
  {
    #region Constructors

    /// <summary internal= "true">
    /// The static constructor instantiates and initializes the MATLAB Compiler Runtime
    /// instance.
    /// </summary>
    static ValmevioMatlabBridge()
    {
      // The static constructor runs once per application domain, before the first instance is made
      // or any static member is used. The runtime built here is therefore shared by every object
      // of this class.
      if (MWMCR.MCRAppInitialized)
      {
        // The executing assembly is this bridge itself, so its location gives the folder the
        // bridge was loaded from, not the folder of the calling program.
        Assembly assembly= Assembly.GetExecutingAssembly();

        string ctfFilePath= assembly.Location;

        // Only a backslash is searched for, so the location is taken to be a Windows-style path.
        int lastDelimeterIndex= ctfFilePath.LastIndexOf("\\");
        
        // This cuts the file name off so only the folder remains, and the trailing separator goes
        // with it. For example, "C:\app\bin\VALMEVIONet.dll" becomes "C:\app\bin".
        ctfFilePath= ctfFilePath.Remove(lastDelimeterIndex, (ctfFilePath.Length - lastDelimeterIndex));

        // This must match the name of the archive embedded at build time. If no resource name
        // contains it, the stream below stays null.
        string ctfFileName = "VALMEVIONet.ctf";

        // This stays null when no resource name matches, and in that case it is handed to the
        // runtime as null.
        Stream embeddedCtfStream = null;

        String[] resourceStrings = assembly.GetManifestResourceNames();

        foreach (String name in resourceStrings)
        {
          // Embedded resource names carry a namespace prefix, so a substring match is used rather
          // than equality. The first name containing the archive name wins, and any later match is
          // ignored.
          if (name.Contains(ctfFileName))
          {
            // The stream is passed to the runtime and is not closed here.
            embeddedCtfStream = assembly.GetManifestResourceStream(name);
            break; 
          }
        }
        // The runtime is created once and kept in the static field, and every wrapper method below
        // calls through this one instance.
        mcr= new MWMCR("",ctfFilePath, embeddedCtfStream, true);
      }
      else
      {
        // An exception thrown from a static constructor reaches callers as a
        // TypeInitializationException. The class then stays unusable for the rest of the
        // application domain, and later uses throw again without retrying.
        throw new ApplicationException("MWArray assembly could not be initialized");
      }
    }


    /// <summary>
    /// Constructs a new instance of the ValmevioMatlabBridge class.
    /// </summary>
    public ValmevioMatlabBridge()
    {
    }


    #endregion Constructors

    #region Finalize

    /// <summary internal= "true">
    /// Class destructor called by the CLR garbage collector.
    /// </summary>
    ~ValmevioMatlabBridge()
    {
      // This is called with false from the finalizer, so the cleanup path must not reach into
      // other managed objects.
      Dispose(false);
    }


    /// <summary>
    /// Frees the native resources associated with this object
    /// </summary>
    public void Dispose()
    {
      Dispose(true);

      // Suppressing finalization after an explicit dispose keeps the finalizer from running the
      // same cleanup a second time.
      GC.SuppressFinalize(this);
    }


    /// <summary internal= "true">
    /// Internal dispose function
    /// </summary>
    /// <param name="disposing">
    /// Set to true if the method is called directly or indirectly by a user's code.
    /// Set to false if called by the runtime from inside the finalizer and you should
    /// not reference methods or properties of other objects. This parameter is unused.
    /// </param>
    protected virtual void Dispose(bool disposing)
    {
      // Repeated calls are harmless because only the first one flips the flag. The shared runtime
      // in the static field is not released here, so disposing one instance leaves it running for
      // every other instance.
      if (!disposed)
      {
        disposed= true;
      }
    }


    #endregion Finalize

    #region Methods

    /// <summary>
    /// Provides a single output, 0-input interface to the EXT_3D M-function.
    /// </summary>
    /// <returns>An MWArray containing the first output argument.</returns>
    ///
    public MWArray EXT_3D()
    {
      // The name string must match an M-function compiled into the archive. Only the first output
      // comes back, even if the function yields more.
      return mcr.EvaluateFunction("EXT_3D");
    }


    /// <summary>
    /// Provides a single output, 1-input interface to the EXT_3D M-function.
    /// </summary>
    /// <param name="PositionA">Input argument #1</param>
    /// <returns>An MWArray containing the first output argument.</returns>
    ///
    public MWArray EXT_3D(MWArray PositionA)
    {
      // Inputs are positional, so passing only PositionA means the M-function sees exactly one
      // input.
      return mcr.EvaluateFunction("EXT_3D", PositionA);
    }


    /// <summary>
    /// Provides a single output, 2-input interface to the EXT_3D M-function.
    /// </summary>
    /// <param name="PositionA">Input argument #1</param>
    /// <param name="PositionB">Input argument #2</param>
    /// <returns>An MWArray containing the first output argument.</returns>
    ///
    public MWArray EXT_3D(MWArray PositionA, MWArray PositionB)
    {
      return mcr.EvaluateFunction("EXT_3D", PositionA, PositionB);
    }


    /// <summary>
    /// Provides a single output, 3-input interface to the EXT_3D M-function.
    /// </summary>
    /// <param name="PositionA">Input argument #1</param>
    /// <param name="PositionB">Input argument #2</param>
    /// <param name="Calibration">Input argument #3</param>
    /// <returns>An MWArray containing the first output argument.</returns>
    ///
    public MWArray EXT_3D(MWArray PositionA, MWArray PositionB, MWArray Calibration)
    {
      return mcr.EvaluateFunction("EXT_3D", PositionA, PositionB, Calibration);
    }


    /// <summary>
    /// Provides a single output, 4-input interface to the EXT_3D M-function.
    /// </summary>
    /// <param name="PositionA">Input argument #1</param>
    /// <param name="PositionB">Input argument #2</param>
    /// <param name="Calibration">Input argument #3</param>
    /// <param name="Probe">Input argument #4</param>
    /// <returns>An MWArray containing the first output argument.</returns>
    ///
    public MWArray EXT_3D(MWArray PositionA, MWArray PositionB, MWArray Calibration, 
                          MWArray Probe)
    {
      return mcr.EvaluateFunction("EXT_3D", PositionA, PositionB, Calibration, Probe);
    }


    /// <summary>
    /// Provides a single output, 5-input interface to the EXT_3D M-function.
    /// </summary>
    /// <param name="PositionA">Input argument #1</param>
    /// <param name="PositionB">Input argument #2</param>
    /// <param name="Calibration">Input argument #3</param>
    /// <param name="Probe">Input argument #4</param>
    /// <param name="Reference">Input argument #5</param>
    /// <returns>An MWArray containing the first output argument.</returns>
    ///
    public MWArray EXT_3D(MWArray PositionA, MWArray PositionB, MWArray Calibration, 
                          MWArray Probe, MWArray Reference)
    {
      // Reference is the fifth positional input, so all four earlier inputs must be supplied ahead
      // of it.
      return mcr.EvaluateFunction("EXT_3D", PositionA, PositionB, Calibration, Probe, Reference);
    }


    /// <summary>
    /// Provides the standard 0-input interface to the EXT_3D M-function.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to return.</param>
    /// <returns>An Array of length "numArgsOut" containing the output
    /// arguments.</returns>
    ///
    public MWArray[] EXT_3D(int numArgsOut)
    {
      // This returns an array holding numArgsOut outputs in order. Asking for 2 gives the first
      // output at index 0 and the second at index 1.
      return mcr.EvaluateFunction(numArgsOut, "EXT_3D");
    }


    /// <summary>
    /// Provides the standard 1-input interface to the EXT_3D M-function.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to return.</param>
    /// <param name="PositionA">Input argument #1</param>
    /// <returns>An Array of length "numArgsOut" containing the output
    /// arguments.</returns>
    ///
    public MWArray[] EXT_3D(int numArgsOut, MWArray PositionA)
    {
      return mcr.EvaluateFunction(numArgsOut, "EXT_3D", PositionA);
    }


    /// <summary>
    /// Provides the standard 2-input interface to the EXT_3D M-function.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to return.</param>
    /// <param name="PositionA">Input argument #1</param>
    /// <param name="PositionB">Input argument #2</param>
    /// <returns>An Array of length "numArgsOut" containing the output
    /// arguments.</returns>
    ///
    public MWArray[] EXT_3D(int numArgsOut, MWArray PositionA, MWArray PositionB)
    {
      return mcr.EvaluateFunction(numArgsOut, "EXT_3D", PositionA, PositionB);
    }


    /// <summary>
    /// Provides the standard 3-input interface to the EXT_3D M-function.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to return.</param>
    /// <param name="PositionA">Input argument #1</param>
    /// <param name="PositionB">Input argument #2</param>
    /// <param name="Calibration">Input argument #3</param>
    /// <returns>An Array of length "numArgsOut" containing the output
    /// arguments.</returns>
    ///
    public MWArray[] EXT_3D(int numArgsOut, MWArray PositionA, MWArray PositionB, 
                            MWArray Calibration)
    {
      return mcr.EvaluateFunction(numArgsOut, "EXT_3D", PositionA, PositionB, Calibration);
    }


    /// <summary>
    /// Provides the standard 4-input interface to the EXT_3D M-function.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to return.</param>
    /// <param name="PositionA">Input argument #1</param>
    /// <param name="PositionB">Input argument #2</param>
    /// <param name="Calibration">Input argument #3</param>
    /// <param name="Probe">Input argument #4</param>
    /// <returns>An Array of length "numArgsOut" containing the output
    /// arguments.</returns>
    ///
    public MWArray[] EXT_3D(int numArgsOut, MWArray PositionA, MWArray PositionB, 
                            MWArray Calibration, MWArray Probe)
    {
      return mcr.EvaluateFunction(numArgsOut, "EXT_3D", PositionA, PositionB, Calibration, 
                                  Probe);
    }


    /// <summary>
    /// Provides the standard 5-input interface to the EXT_3D M-function.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to return.</param>
    /// <param name="PositionA">Input argument #1</param>
    /// <param name="PositionB">Input argument #2</param>
    /// <param name="Calibration">Input argument #3</param>
    /// <param name="Probe">Input argument #4</param>
    /// <param name="Reference">Input argument #5</param>
    /// <returns>An Array of length "numArgsOut" containing the output
    /// arguments.</returns>
    ///
    public MWArray[] EXT_3D(int numArgsOut, MWArray PositionA, MWArray PositionB, 
                            MWArray Calibration, MWArray Probe, MWArray Reference)
    {
      return mcr.EvaluateFunction(numArgsOut, "EXT_3D", PositionA, PositionB, Calibration, 
                                  Probe, Reference);
    }


    /// <summary>
    /// Provides an interface for the EXT_3D function in which the input and output
    /// arguments are specified as an array of MWArrays.
    ///
    /// This method will allocate and return by reference the output argument
    /// array.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to return</param>
    /// <param name="argsOut">Array of MWArray output arguments</param>
    /// <param name= "argsIn">Array of MWArray input arguments</param>
    ///
    public void EXT_3D(int numArgsOut, ref MWArray[] argsOut, MWArray[] argsIn)
    {
      // Here the function name comes before the output count, which is the reverse of the
      // numArgsOut overloads. argsOut receives the array the runtime allocates, and the order of
      // argsIn fixes the input positions.
      mcr.EvaluateFunction("EXT_3D", numArgsOut, ref argsOut, argsIn);
    }



    /// <summary>
    /// Provides a single output, 0-input interface to the EXT_Extract M-function.
    /// </summary>
    /// <returns>An MWArray containing the first output argument.</returns>
    ///
    public MWArray EXT_Extract()
    {
      // This follows the same single-output pattern as EXT_3D, returning only the first output.
      return mcr.EvaluateFunction("EXT_Extract");
    }


    /// <summary>
    /// Provides a single output, 1-input interface to the EXT_Extract M-function.
    /// </summary>
    /// <param name="Extract_in1">Input argument #1</param>
    /// <returns>An MWArray containing the first output argument.</returns>
    ///
    public MWArray EXT_Extract(MWArray Extract_in1)
    {
      return mcr.EvaluateFunction("EXT_Extract", Extract_in1);
    }


    /// <summary>
    /// Provides the standard 0-input interface to the EXT_Extract M-function.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to return.</param>
    /// <returns>An Array of length "numArgsOut" containing the output
    /// arguments.</returns>
    ///
    public MWArray[] EXT_Extract(int numArgsOut)
    {
      return mcr.EvaluateFunction(numArgsOut, "EXT_Extract");
    }


    /// <summary>
    /// Provides the standard 1-input interface to the EXT_Extract M-function.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to return.</param>
    /// <param name="Extract_in1">Input argument #1</param>
    /// <returns>An Array of length "numArgsOut" containing the output
    /// arguments.</returns>
    ///
    public MWArray[] EXT_Extract(int numArgsOut, MWArray Extract_in1)
    {
      return mcr.EvaluateFunction(numArgsOut, "EXT_Extract", Extract_in1);
    }


    /// <summary>
    /// Provides an interface for the EXT_Extract function in which the input and
    /// output arguments are specified as an array of MWArrays.
    ///
    /// This method will allocate and return by reference the output argument
    /// array.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to return</param>
    /// <param name="argsOut">Array of MWArray output arguments</param>
    /// <param name= "argsIn">Array of MWArray input arguments</param>
    ///
    public void EXT_Extract(int numArgsOut, ref MWArray[] argsOut, MWArray[] argsIn)
    {
      mcr.EvaluateFunction("EXT_Extract", numArgsOut, ref argsOut, argsIn);
    }



    /// <summary>
    /// Provides a single output, 0-input interface to the EXT_SetSystemDefault
    /// M-function.
    /// </summary>
    /// <returns>An MWArray containing the first output argument.</returns>
    ///
    public MWArray EXT_SetSystemDefault()
    {
      // This function has no overloads that take inputs. Inputs can only be passed through the
      // array form that takes argsIn.
      return mcr.EvaluateFunction("EXT_SetSystemDefault");
    }


    /// <summary>
    /// Provides the standard 0-input interface to the EXT_SetSystemDefault M-function.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to return.</param>
    /// <returns>An Array of length "numArgsOut" containing the output
    /// arguments.</returns>
    ///
    public MWArray[] EXT_SetSystemDefault(int numArgsOut)
    {
      return mcr.EvaluateFunction(numArgsOut, "EXT_SetSystemDefault");
    }


    /// <summary>
    /// Provides an interface for the EXT_SetSystemDefault function in which the input
    /// and output arguments are specified as an array of MWArrays.
    ///
    /// This method will allocate and return by reference the output argument
    /// array.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to return</param>
    /// <param name="argsOut">Array of MWArray output arguments</param>
    /// <param name= "argsIn">Array of MWArray input arguments</param>
    ///
    public void EXT_SetSystemDefault(int numArgsOut, ref MWArray[] argsOut, MWArray[] 
                                     argsIn)
    {
      // This is the only way to pass inputs to EXT_SetSystemDefault.
      mcr.EvaluateFunction("EXT_SetSystemDefault", numArgsOut, ref argsOut, argsIn);
    }



    /// <summary>
    /// Provides a single output, 0-input interface to the EZ_F_MapAlign M-function.
    /// </summary>
    /// <returns>An MWArray containing the first output argument.</returns>
    ///
    public MWArray EZ_F_MapAlign()
    {
      // This follows the same pattern: a positional call that returns only the first output.
      return mcr.EvaluateFunction("EZ_F_MapAlign");
    }


    /// <summary>
    /// Provides a single output, 1-input interface to the EZ_F_MapAlign M-function.
    /// </summary>
    /// <param name="X">Input argument #1</param>
    /// <returns>An MWArray containing the first output argument.</returns>
    ///
    public MWArray EZ_F_MapAlign(MWArray X)
    {
      return mcr.EvaluateFunction("EZ_F_MapAlign", X);
    }


    /// <summary>
    /// Provides a single output, 2-input interface to the EZ_F_MapAlign M-function.
    /// </summary>
    /// <param name="X">Input argument #1</param>
    /// <param name="Y">Input argument #2</param>
    /// <returns>An MWArray containing the first output argument.</returns>
    ///
    public MWArray EZ_F_MapAlign(MWArray X, MWArray Y)
    {
      return mcr.EvaluateFunction("EZ_F_MapAlign", X, Y);
    }


    /// <summary>
    /// Provides a single output, 3-input interface to the EZ_F_MapAlign M-function.
    /// </summary>
    /// <param name="X">Input argument #1</param>
    /// <param name="Y">Input argument #2</param>
    /// <param name="tol">Input argument #3</param>
    /// <returns>An MWArray containing the first output argument.</returns>
    ///
    public MWArray EZ_F_MapAlign(MWArray X, MWArray Y, MWArray tol)
    {
      // tol is the third positional input, so it cannot be passed without X and Y ahead of it.
      return mcr.EvaluateFunction("EZ_F_MapAlign", X, Y, tol);
    }


    /// <summary>
    /// Provides the standard 0-input interface to the EZ_F_MapAlign M-function.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to return.</param>
    /// <returns>An Array of length "numArgsOut" containing the output
    /// arguments.</returns>
    ///
    public MWArray[] EZ_F_MapAlign(int numArgsOut)
    {
      return mcr.EvaluateFunction(numArgsOut, "EZ_F_MapAlign");
    }


    /// <summary>
    /// Provides the standard 1-input interface to the EZ_F_MapAlign M-function.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to return.</param>
    /// <param name="X">Input argument #1</param>
    /// <returns>An Array of length "numArgsOut" containing the output
    /// arguments.</returns>
    ///
    public MWArray[] EZ_F_MapAlign(int numArgsOut, MWArray X)
    {
      return mcr.EvaluateFunction(numArgsOut, "EZ_F_MapAlign", X);
    }


    /// <summary>
    /// Provides the standard 2-input interface to the EZ_F_MapAlign M-function.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to return.</param>
    /// <param name="X">Input argument #1</param>
    /// <param name="Y">Input argument #2</param>
    /// <returns>An Array of length "numArgsOut" containing the output
    /// arguments.</returns>
    ///
    public MWArray[] EZ_F_MapAlign(int numArgsOut, MWArray X, MWArray Y)
    {
      return mcr.EvaluateFunction(numArgsOut, "EZ_F_MapAlign", X, Y);
    }


    /// <summary>
    /// Provides the standard 3-input interface to the EZ_F_MapAlign M-function.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to return.</param>
    /// <param name="X">Input argument #1</param>
    /// <param name="Y">Input argument #2</param>
    /// <param name="tol">Input argument #3</param>
    /// <returns>An Array of length "numArgsOut" containing the output
    /// arguments.</returns>
    ///
    public MWArray[] EZ_F_MapAlign(int numArgsOut, MWArray X, MWArray Y, MWArray tol)
    {
      return mcr.EvaluateFunction(numArgsOut, "EZ_F_MapAlign", X, Y, tol);
    }


    /// <summary>
    /// Provides an interface for the EZ_F_MapAlign function in which the input and
    /// output arguments are specified as an array of MWArrays.
    ///
    /// This method will allocate and return by reference the output argument
    /// array.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to return</param>
    /// <param name="argsOut">Array of MWArray output arguments</param>
    /// <param name= "argsIn">Array of MWArray input arguments</param>
    ///
    public void EZ_F_MapAlign(int numArgsOut, ref MWArray[] argsOut, MWArray[] argsIn)
    {
      mcr.EvaluateFunction("EZ_F_MapAlign", numArgsOut, ref argsOut, argsIn);
    }



    /// <summary>
    /// Provides a single output, 0-input interface to the EZ_F_SortGrid M-function.
    /// </summary>
    /// <returns>An MWArray containing the first output argument.</returns>
    ///
    public MWArray EZ_F_SortGrid()
    {
      // Called with no inputs, so the M-function sees zero arguments.
      return mcr.EvaluateFunction("EZ_F_SortGrid");
    }


    /// <summary>
    /// Provides a single output, 1-input interface to the EZ_F_SortGrid M-function.
    /// </summary>
    /// <param name="Centroids">Input argument #1</param>
    /// <returns>An MWArray containing the first output argument.</returns>
    ///
    public MWArray EZ_F_SortGrid(MWArray Centroids)
    {
      return mcr.EvaluateFunction("EZ_F_SortGrid", Centroids);
    }


    /// <summary>
    /// Provides a single output, 2-input interface to the EZ_F_SortGrid M-function.
    /// </summary>
    /// <param name="Centroids">Input argument #1</param>
    /// <param name="Nominal">Input argument #2</param>
    /// <returns>An MWArray containing the first output argument.</returns>
    ///
    public MWArray EZ_F_SortGrid(MWArray Centroids, MWArray Nominal)
    {
      // Nominal is the second input, so Centroids must always be supplied with it.
      return mcr.EvaluateFunction("EZ_F_SortGrid", Centroids, Nominal);
    }


    /// <summary>
    /// Provides the standard 0-input interface to the EZ_F_SortGrid M-function.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to return.</param>
    /// <returns>An Array of length "numArgsOut" containing the output
    /// arguments.</returns>
    ///
    public MWArray[] EZ_F_SortGrid(int numArgsOut)
    {
      return mcr.EvaluateFunction(numArgsOut, "EZ_F_SortGrid");
    }


    /// <summary>
    /// Provides the standard 1-input interface to the EZ_F_SortGrid M-function.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to return.</param>
    /// <param name="Centroids">Input argument #1</param>
    /// <returns>An Array of length "numArgsOut" containing the output
    /// arguments.</returns>
    ///
    public MWArray[] EZ_F_SortGrid(int numArgsOut, MWArray Centroids)
    {
      return mcr.EvaluateFunction(numArgsOut, "EZ_F_SortGrid", Centroids);
    }


    /// <summary>
    /// Provides the standard 2-input interface to the EZ_F_SortGrid M-function.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to return.</param>
    /// <param name="Centroids">Input argument #1</param>
    /// <param name="Nominal">Input argument #2</param>
    /// <returns>An Array of length "numArgsOut" containing the output
    /// arguments.</returns>
    ///
    public MWArray[] EZ_F_SortGrid(int numArgsOut, MWArray Centroids, MWArray Nominal)
    {
      return mcr.EvaluateFunction(numArgsOut, "EZ_F_SortGrid", Centroids, Nominal);
    }


    /// <summary>
    /// Provides an interface for the EZ_F_SortGrid function in which the input and
    /// output arguments are specified as an array of MWArrays.
    ///
    /// This method will allocate and return by reference the output argument
    /// array.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to return</param>
    /// <param name="argsOut">Array of MWArray output arguments</param>
    /// <param name= "argsIn">Array of MWArray input arguments</param>
    ///
    public void EZ_F_SortGrid(int numArgsOut, ref MWArray[] argsOut, MWArray[] argsIn)
    {
      mcr.EvaluateFunction("EZ_F_SortGrid", numArgsOut, ref argsOut, argsIn);
    }



    /// <summary>
    /// Provides a single output, 0-input interface to the VALMEVIO_PixelTo3D M-function.
    /// </summary>
    /// <returns>An MWArray containing the first output argument.</returns>
    ///
    public MWArray VALMEVIO_PixelTo3D()
    {
      // Called with no inputs, so the M-function sees zero arguments.
      return mcr.EvaluateFunction("VALMEVIO_PixelTo3D");
    }


    /// <summary>
    /// Provides a single output, 1-input interface to the VALMEVIO_PixelTo3D M-function.
    /// </summary>
    /// <param name="PixelPair1">Input argument #1</param>
    /// <returns>An MWArray containing the first output argument.</returns>
    ///
    public MWArray VALMEVIO_PixelTo3D(MWArray PixelPair1)
    {
      return mcr.EvaluateFunction("VALMEVIO_PixelTo3D", PixelPair1);
    }


    /// <summary>
    /// Provides a single output, 2-input interface to the VALMEVIO_PixelTo3D M-function.
    /// </summary>
    /// <param name="PixelPair1">Input argument #1</param>
    /// <param name="PixelPair2">Input argument #2</param>
    /// <returns>An MWArray containing the first output argument.</returns>
    ///
    public MWArray VALMEVIO_PixelTo3D(MWArray PixelPair1, MWArray PixelPair2)
    {
      return mcr.EvaluateFunction("VALMEVIO_PixelTo3D", PixelPair1, PixelPair2);
    }


    /// <summary>
    /// Provides a single output, 3-input interface to the VALMEVIO_PixelTo3D M-function.
    /// </summary>
    /// <param name="PixelPair1">Input argument #1</param>
    /// <param name="PixelPair2">Input argument #2</param>
    /// <param name="Calibration">Input argument #3</param>
    /// <returns>An MWArray containing the first output argument.</returns>
    ///
    public MWArray VALMEVIO_PixelTo3D(MWArray PixelPair1, MWArray PixelPair2, MWArray 
                                 Calibration)
    {
      return mcr.EvaluateFunction("VALMEVIO_PixelTo3D", PixelPair1, PixelPair2, Calibration);
    }


    /// <summary>
    /// Provides a single output, 4-input interface to the VALMEVIO_PixelTo3D M-function.
    /// </summary>
    /// <param name="PixelPair1">Input argument #1</param>
    /// <param name="PixelPair2">Input argument #2</param>
    /// <param name="Calibration">Input argument #3</param>
    /// <param name="Type">Input argument #4</param>
    /// <returns>An MWArray containing the first output argument.</returns>
    ///
    public MWArray VALMEVIO_PixelTo3D(MWArray PixelPair1, MWArray PixelPair2, MWArray 
                                 Calibration, MWArray Type)
    {
      // Type is the fourth input, so the pixel pairs and Calibration must all come before it.
      return mcr.EvaluateFunction("VALMEVIO_PixelTo3D", PixelPair1, PixelPair2, Calibration, 
                                  Type);
    }


    /// <summary>
    /// Provides the standard 0-input interface to the VALMEVIO_PixelTo3D M-function.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to return.</param>
    /// <returns>An Array of length "numArgsOut" containing the output
    /// arguments.</returns>
    ///
    public MWArray[] VALMEVIO_PixelTo3D(int numArgsOut)
    {
      return mcr.EvaluateFunction(numArgsOut, "VALMEVIO_PixelTo3D");
    }


    /// <summary>
    /// Provides the standard 1-input interface to the VALMEVIO_PixelTo3D M-function.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to return.</param>
    /// <param name="PixelPair1">Input argument #1</param>
    /// <returns>An Array of length "numArgsOut" containing the output
    /// arguments.</returns>
    ///
    public MWArray[] VALMEVIO_PixelTo3D(int numArgsOut, MWArray PixelPair1)
    {
      return mcr.EvaluateFunction(numArgsOut, "VALMEVIO_PixelTo3D", PixelPair1);
    }


    /// <summary>
    /// Provides the standard 2-input interface to the VALMEVIO_PixelTo3D M-function.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to return.</param>
    /// <param name="PixelPair1">Input argument #1</param>
    /// <param name="PixelPair2">Input argument #2</param>
    /// <returns>An Array of length "numArgsOut" containing the output
    /// arguments.</returns>
    ///
    public MWArray[] VALMEVIO_PixelTo3D(int numArgsOut, MWArray PixelPair1, MWArray PixelPair2)
    {
      return mcr.EvaluateFunction(numArgsOut, "VALMEVIO_PixelTo3D", PixelPair1, PixelPair2);
    }


    /// <summary>
    /// Provides the standard 3-input interface to the VALMEVIO_PixelTo3D M-function.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to return.</param>
    /// <param name="PixelPair1">Input argument #1</param>
    /// <param name="PixelPair2">Input argument #2</param>
    /// <param name="Calibration">Input argument #3</param>
    /// <returns>An Array of length "numArgsOut" containing the output
    /// arguments.</returns>
    ///
    public MWArray[] VALMEVIO_PixelTo3D(int numArgsOut, MWArray PixelPair1, MWArray PixelPair2, 
                                   MWArray Calibration)
    {
      return mcr.EvaluateFunction(numArgsOut, "VALMEVIO_PixelTo3D", PixelPair1, PixelPair2, 
                                  Calibration);
    }


    /// <summary>
    /// Provides the standard 4-input interface to the VALMEVIO_PixelTo3D M-function.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to return.</param>
    /// <param name="PixelPair1">Input argument #1</param>
    /// <param name="PixelPair2">Input argument #2</param>
    /// <param name="Calibration">Input argument #3</param>
    /// <param name="Type">Input argument #4</param>
    /// <returns>An Array of length "numArgsOut" containing the output
    /// arguments.</returns>
    ///
    public MWArray[] VALMEVIO_PixelTo3D(int numArgsOut, MWArray PixelPair1, MWArray PixelPair2, 
                                   MWArray Calibration, MWArray Type)
    {
      return mcr.EvaluateFunction(numArgsOut, "VALMEVIO_PixelTo3D", PixelPair1, PixelPair2, 
                                  Calibration, Type);
    }


    /// <summary>
    /// Provides an interface for the VALMEVIO_PixelTo3D function in which the input and
    /// output arguments are specified as an array of MWArrays.
    ///
    /// This method will allocate and return by reference the output argument
    /// array.
    /// </summary>
    /// <param name="numArgsOut">The number of output arguments to return</param>
    /// <param name="argsOut">Array of MWArray output arguments</param>
    /// <param name= "argsIn">Array of MWArray input arguments</param>
    ///
    public void VALMEVIO_PixelTo3D(int numArgsOut, ref MWArray[] argsOut, MWArray[] argsIn)
    {
      mcr.EvaluateFunction("VALMEVIO_PixelTo3D", numArgsOut, ref argsOut, argsIn);
    }


    /// <summary>
    /// This method will cause a MATLAB figure window to behave as a modal dialog box.
    /// The method will not return until all the figure windows associated with this
    /// component have been closed.
    /// </summary>
    /// <remarks>
    /// An example of when this method is needed is when a C# program is invoked from
    /// MATLAB. MATLAB retains control until this method is called. Upon return, MATLAB
    /// will regain control.
    ///
    ///   If the figure windows remain open when the C# program terminates, MATLAB will
    /// crash.
    /// </remarks>
    ///
    public void WaitForFiguresToDie()
    {
      // This blocks the calling thread until every figure window of this component is closed.
      mcr.WaitForFiguresToDie();
    }

    #endregion Methods

    #region Class Members

    /// <summary>
    /// Because this is static, one runtime serves all instances and lives as long as the
    /// application domain. It is assigned only by the static constructor.
    /// </summary>
    private static MWMCR mcr= null;

    /// <summary>
    /// This is tracked per instance, and it is set once and never reset.
    /// </summary>
    private bool disposed= false;

    #endregion Class Members
  }
}
