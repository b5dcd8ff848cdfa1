/*
 * Bundles one output file's name, text data, file type and export method; the constructor sets all
 * four, and each stays settable afterward.
 */
using BrimeNex.Enumerations;
using System;

namespace BrimeNex.Models.PrintOrderModels
{
    public class OutputFile
    {
        public OutputFile(string fileName, string data, FileType fileType, ExportMethod exportMethod)
        {
            FileName = fileName;
            Data = data;
            Type = fileType;
            Export = exportMethod;
        }
        public string FileName { get; set; }
        public string Data { get; set; }
        public FileType Type { get; set; }
        public ExportMethod Export { get; set; }
    }
}
