using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CalvoMex.Data;
using CalvoMex.MVVM;

namespace PellaRen.Common.Models
{
    /// <summary>
    /// The session the program works in: its tracker groups and the locations they are mounted at.
    /// </summary>
    public class Session
    {
        public Session(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public Acquisition ActiveAcquisition { get; } = new Acquisition();

        public ObservableCollection<LocDefinition> LocDefinitions { get; } = new ObservableCollection<LocDefinition>();

        /// <summary>Writes the tracker groups and each location's groups to the session's settings file.</summary>
        public void Save()
        {
            var settings = new Settings(new List<string>(), "Session_" + Name);
            settings.SetSettingList("TrackerGroups", ActiveAcquisition.TrackerGroupCollection.Select(tg => tg.Id.ToString()).ToList());
            foreach (LocDefinition location in LocDefinitions)
                settings.SetSettingList("Location_" + location.Name, location.TrackerGroupIds.Select(id => id.ToString()).ToList());
        }
    }

    public class Acquisition
    {
        public ObservableCollection<TrackerGroup> TrackerGroupCollection { get; } = new ObservableCollection<TrackerGroup>();
    }

    public class TrackerGroup
    {
        public Guid Id { get; set; } = Guid.NewGuid();

        public string Name { get; set; }
    }

    /// <summary>A location of the part and the tracker groups mounted at it.</summary>
    public class LocDefinition
    {
        public string Name { get; set; }

        public List<Guid> TrackerGroupIds { get; } = new List<Guid>();
    }

    /// <summary>
    /// Where a tracker group sits on the part: its definition coordinates, entered by hand or
    /// computed from its offsets.
    /// </summary>
    public class TrackerGroupDefinition : BindableBase
    {
        private double definitionX;
        private double definitionY;
        private double definitionZ;
        private bool defCoordComputedFromOffsets;

        public Guid TrackerGroupId { get; set; }

        public double DefinitionX
        {
            get { return definitionX; }
            set { SetValue(ref definitionX, value); }
        }

        public double DefinitionY
        {
            get { return definitionY; }
            set { SetValue(ref definitionY, value); }
        }

        public double DefinitionZ
        {
            get { return definitionZ; }
            set { SetValue(ref definitionZ, value); }
        }

        public double OffsetX { get; set; }
        public double OffsetY { get; set; }
        public double OffsetZ { get; set; }

        public bool DefCoordComputedFromOffsets
        {
            get { return defCoordComputedFromOffsets; }
            set { SetValue(ref defCoordComputedFromOffsets, value); }
        }
    }

    /// <summary>The shims that balance a wheel, one for each of its mounting points.</summary>
    public class WheelAlignmentResult
    {
        public List<double> Shims { get; set; }
    }
}
