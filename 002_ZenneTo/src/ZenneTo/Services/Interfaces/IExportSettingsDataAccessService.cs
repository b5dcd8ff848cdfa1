using System.Collections.Generic;
using BrimeNex.Enumerations;
using ZenneTo.MVVM.Models;

namespace ZenneTo.Services.Interfaces
{
    /// <summary>
    /// Holds the export settings of the current print order.
    /// </summary>
    internal interface IExportSettingsDataAccessService
    {
        ExportSettings ExportSettings { get; }

        List<FileType> GetFilesToExport(bool isMpfFeatureEnabled);
    }
}
