/*
 * Describes how output is exported: a save location, three switches for the sys, json and gcode
 * outputs, and an ExportMethod. Each value raises change notification through SetField. A copy
 * constructor builds a separate instance with the same five values, so edits on the copy leave the
 * source unchanged.
 */
using BrimeNex.Enumerations;
using BrimeNex.Models.Helpers;

namespace ZenneTo.MVVM.Models
{
    public class ExportSettings : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Unless told otherwise, all three outputs are on and ExportMethod.AbsoluteE is used, so
        /// new ExportSettings(path) turns on every output.
        /// </summary>
        public ExportSettings(string saveLocation, bool sysIsEnabled = true, bool jsonIsEnabled = true, bool gcodeIsEnabled = true, ExportMethod exportMethod = ExportMethod.AbsoluteE)
        {
            SaveLocation = saveLocation;
            SysIsEnabled = sysIsEnabled;
            JsonIsEnabled = jsonIsEnabled;
            GcodeIsEnabled = gcodeIsEnabled;
            ExportMethod = exportMethod;
        }

        public ExportSettings(ExportSettings exportSettingsToCopy)
        {
            // This reads the source's private backing fields directly and writes through the
            // setters. A null source throws NullReferenceException.
            SaveLocation = exportSettingsToCopy.saveLocation;
            SysIsEnabled = exportSettingsToCopy.sysIsEnabled;
            JsonIsEnabled = exportSettingsToCopy.jsonIsEnabled;
            GcodeIsEnabled = exportSettingsToCopy.gcodeIsEnabled;
            ExportMethod = exportSettingsToCopy.exportMethod;
        }

        
        private bool sysIsEnabled;
        public bool SysIsEnabled
        {
            get => sysIsEnabled;
            set => SetField(ref sysIsEnabled, value);
        }

        private bool jsonIsEnabled;
        public bool JsonIsEnabled
        {
            get => jsonIsEnabled;
            set => SetField(ref jsonIsEnabled, value);
        }

        private bool gcodeIsEnabled;
        public bool GcodeIsEnabled
        {
            get => gcodeIsEnabled;
            set => SetField(ref gcodeIsEnabled, value);
        }

        private string saveLocation;
        public string SaveLocation
        {
            get => saveLocation;
            set => SetField(ref saveLocation, value);
        }

        private ExportMethod exportMethod;
        public ExportMethod ExportMethod
        {
            get => exportMethod;
            set => SetField(ref exportMethod, value);
        }
    }
}
