/*
 * Builds a stereo pair of two cameras, each on its own new device, and loads the calibration grid
 * size and target count from settings kept under the pair's name. Save writes them back from the
 * calibration's settings.
 */
using System.Collections.Generic;
using System.Drawing;
using CalvoMex.Data;
using PellaRen.Devices;
using VALMEVIO.CV;

namespace PellaRen.Common.Models
{
    /// <summary>
    /// The two cameras of a stereo head and their calibration. The calibration grid settings are
    /// kept in the pair's settings file.
    /// </summary>
    public class CameraPair
    {
        private readonly Settings settings;

        public CameraPair(string name)
        {
            Name = name;
            CameraA = new Camera(name + " A", new CameraDevice());
            CameraB = new Camera(name + " B", new CameraDevice());

            // The Calibration property initializer runs before this constructor body, so
            // Calibration is already set when it is used below.
            settings = new Settings(new List<string>(), "CameraPair_" + name);
            // With nothing stored, the grid is 9 columns by 7 rows, and the target count defaults
            // to their product, 63.
            var nominalSize = new Size(settings.GetSetting("NominalColumns", 9), settings.GetSetting("NominalRows", 7));
            Calibration.NominalSize = nominalSize;
            Calibration.Settings.NominalSize = nominalSize;
            Calibration.Settings.Targets = settings.GetSetting("Targets", nominalSize.Width * nominalSize.Height);
        }

        public string Name { get; }

        public Camera CameraA { get; }

        public Camera CameraB { get; }

        public Calibration Calibration { get; set; } = new Calibration();

        public void Save()
        {
            // The values come from Calibration.Settings, not from Calibration.NominalSize. If
            // Calibration is replaced through its setter after construction, the new object is the
            // one saved.
            settings.SetSetting("NominalColumns", Calibration.Settings.NominalSize.Width);
            settings.SetSetting("NominalRows", Calibration.Settings.NominalSize.Height);
            settings.SetSetting("Targets", Calibration.Settings.Targets);
        }
    }
}
