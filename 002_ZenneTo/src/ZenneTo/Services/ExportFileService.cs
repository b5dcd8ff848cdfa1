/*
 * Writes a print order's export files into a fresh folder whose name depends on the export method.
 * The folder name comes from the Rhino file name, or from the current time for the timestamp
 * method. An existing folder is deleted for overwrite or sidestepped with a numeric suffix for
 * auto-increment. The file contents come from OutputFilesService, which receives the folder, the
 * name and this assembly's informational version.
 */
using BrimeNex.Enumerations;
using BrimeNex.Models.PrintOrderModels;
using BrimeNex.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace ZenneTo.Services
{
    public static class ExportFileService
    {
        public static void SaveFiles(List<FileType> fileTypes, PrintOrder printOrder, string saveLocation, string rhinoFileName, ExportMethod exportMethod)
        {
            if (rhinoFileName == null)
            {
                rhinoFileName = "Untitled";
            }
            if (exportMethod == ExportMethod.Timestamp)
            {
                // Colons are not allowed in Windows folder names, so the time parts are separated
                // by semicolons; the day uses a single d, so it is not zero-padded.
                rhinoFileName = DateTime.Now.ToString("yyyy-MM-d_HH;mm;ss", CultureInfo.InvariantCulture);
            }
            // Only the folder path loses the .3dm extension, e.g. Part.3dm gives
            // <saveLocation>//Part; rhinoFileName itself is passed on unchanged.
            saveLocation = saveLocation + "//" + rhinoFileName.Replace(".3dm", string.Empty);
            if (exportMethod == ExportMethod.Overwrite)
            {
                if (Directory.Exists(saveLocation))
                {
                    Directory.Delete(saveLocation, true);
                }
            }
            else if (exportMethod == ExportMethod.AutoIncrement)
            {
                if (Directory.Exists(saveLocation))
                {
                    // Suffixes start at zero: if Part and Part(0) both exist, the loop stops at 1
                    // and the folder becomes Part(1).
                    int i = 0;
                    while (Directory.Exists($"{saveLocation}({i})"))
                    {
                        i++;
                    }
                    saveLocation += $"({i})";
                }
            }

            // Creates the folder for every method, including Timestamp; an existing folder is left
            // as it is.
            Directory.CreateDirectory(saveLocation);
            var attribute = Assembly.GetExecutingAssembly().GetCustomAttribute<AssemblyInformationalVersionAttribute>();
            // Falls back to Unknown when the assembly carries no informational version attribute.
            string version = attribute == null ? "Unknown" : attribute.InformationalVersion;
            IEnumerable<OutputFile> outputFiles = OutputFilesService.GenerateExportFiles(fileTypes, printOrder, exportMethod, saveLocation, rhinoFileName, version);
            foreach (OutputFile file in outputFiles)
            {
                File.WriteAllText(file.FileName, file.Data);
            }
        }
    }
}
