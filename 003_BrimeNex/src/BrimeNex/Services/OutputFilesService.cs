/*
 * Turns a sliced print order into export files: a JSON dump of settings, statistics and pixels, a
 * G-code program, an Mpf program with extruder commands, and a set of chunked robot .sys modules
 * plus a summary module. GenerateExportFiles picks a base name and passes each requested file type
 * to its generator. Each generator returns OutputFile objects that pair a target path with text
 * content. Only the .sys path touches the disk, by creating its folder. The G-code, Mpf and .sys
 * generators walk the same nesting, toolpath to slice to curve to subpath to pixel, and share the
 * GenerateSettings header helpers, which take the comment prefix of the target format.
 */
using System.Globalization;
using System.Text;

using BrimeNex.PrisatiaFeatures;
using BrimeNex.PrisatiaFeatures.GantryRobotFeature;
using BrimeNex.PrisatiaFeatures.LegExtensionFeature;
using BrimeNex.PrisatiaFeatures.MpfFeature;
using BrimeNex.PrisatiaFeatures.TrackFeature;
using BrimeNex.PrisatiaFeatures.TransitionTweakerFeature;
using BrimeNex.Enumerations;
using BrimeNex.Models.PrintOrderModels;

using Newtonsoft.Json.Linq;

namespace BrimeNex.Services
{
    public class OutputFilesService
    {
        //Handling the additional file generation here. The first argument is a file type.
        //The file types are CURRENTLY the features that need files to function.
        public static List<OutputFile> GenerateExportFiles(List<FileType> fileTypes, PrintOrder printOrder, ExportMethod exportMethod, string directoryPath, string rhinoFileName = "", string prisatiaVersion = "Unknown")
        {
            // Results keep the order of fileTypes. A type listed twice is generated twice, and a
            // type with no case below is ignored.
            var generatedOutputFiles = new List<OutputFile>();

            // Base name for the generated files. A Rhino name keeps the model's name with ".3dm"
            // removed, so "bracket.3dm" becomes "bracket".
            var timeStamp = rhinoFileName;

            if (rhinoFileName != string.Empty)
            {
                timeStamp = rhinoFileName.Replace(".3dm", string.Empty);
            }

            // The local clock replaces the Rhino name for Prisatia-file exports and whenever no
            // name was given, so the generators' empty base-name checks are not hit from here.
            // Semicolons stand in for colons, which Windows file names do not accept.
            if (exportMethod == ExportMethod.ExportAsPrisatiaFile || rhinoFileName == string.Empty)
            {
                timeStamp = DateTime.Now.ToString("yyyy-MM-d_HH;mm;ss", CultureInfo.InvariantCulture);
            }

            foreach (var fileType in fileTypes)
            {
                switch (fileType)
                {
                    // The JSON, G-code and Mpf generators each add one file named after the base
                    // name, with their own extension.
                    case FileType.Json:
                        generatedOutputFiles.Add(GenerateJsonFile(printOrder, directoryPath, timeStamp, exportMethod, prisatiaVersion));
                        break;

                    case FileType.Gcode:
                        generatedOutputFiles.Add(GenerateGcodeFile(printOrder, directoryPath, timeStamp, exportMethod));
                        break;

                    // Sys ignores the base name. It writes fixed names into a SysFiles subfolder
                    // and yields several files, hence AddRange.
                    case FileType.Sys:
                        generatedOutputFiles.AddRange(GenerateSysCodeFiles(printOrder, directoryPath, exportMethod, prisatiaVersion));
                        break;

                    case FileType.Mpf:
                        generatedOutputFiles.Add(GenerateMpf(printOrder, directoryPath, timeStamp, exportMethod));
                        break;
                }
            }

            return generatedOutputFiles;
        }

        /*
         * Print order and point information
         * Printing settings
         */
        public static OutputFile GenerateJsonFile(PrintOrder printOrder, string saveLocation, string timeStamp, ExportMethod exportMethod, string prisatiaVersion = "Unknown")
        {
            // The document is built in memory and written to <saveLocation>\<timeStamp>.json.
            // These guards reject a missing print order, folder or base name with
            // ArgumentNullException before any work is done.
            if (printOrder == null)
            {
                throw new ArgumentNullException(nameof(printOrder));
            }

            if (string.IsNullOrEmpty(saveLocation))
            {
                throw new ArgumentNullException(nameof(saveLocation));
            }

            if (string.IsNullOrEmpty(timeStamp))
            {
                throw new ArgumentNullException(nameof(timeStamp));
            }

            saveLocation = saveLocation + "\\" + timeStamp + ".json";

            // Feature entries keyed by property name. Each value is either an object with the
            // feature's parameters or a bare bool.
            var features = new Dictionary<string, object>();

            // Reflection picks every property on the Features object whose type derives from
            // FeatureBase. IsSubclassOf is false for FeatureBase itself, so a property typed
            // exactly as the base class is skipped.
            foreach (var propertyInfo in printOrder.PrintSettings.Features.GetType().GetProperties())
            {
                if (propertyInfo.PropertyType.IsSubclassOf(typeof(FeatureBase)))
                {
                    var feature = (FeatureBase)propertyInfo.GetValue(printOrder.PrintSettings.Features);

                    // Only enabled features of the three known kinds get a detail object. Each
                    // branch ends with continue so the bool fallback is not reached. For example,
                    // an enabled Track becomes {"IsEnabled":true,"TrackLength":...}, while a
                    // disabled one is just false.
                    if (feature is LegExtension legExtension && legExtension.IsEnabled)
                    {
                        features[propertyInfo.Name] = new
                        {
                            IsEnabled = true,
                            LeftFront = legExtension.LeftFront.CurExtension,
                            MiddleBack = legExtension.MiddleBack.CurExtension,
                            RightFront = legExtension.RightFront.CurExtension,
                            LegLength = legExtension.LegLength,
                            IsLocked = legExtension.IsLocked
                        };
                        continue;
                    }

                    if (feature is Track track && track.IsEnabled)
                    {
                        features[propertyInfo.Name] = new
                        {
                            IsEnabled = true,
                            track.TrackLength,
                            track.StartOffset,
                            track.DeadbandRadius,
                            track.RollingAverage,
                        };

                        continue;
                    }

                    if (feature is GantryRobot gantryRobot && gantryRobot.IsEnabled)
                    {
                        features[propertyInfo.Name] = new
                        {
                            IsEnabled = true,
                            gantryRobot.ToolLength,
                            gantryRobot.DeadbandRatio,
                            gantryRobot.PrintbedHeight
                        };
                        continue;
                    }

                    // Fallback for disabled features, and for enabled features of any other type,
                    // recorded only as their IsEnabled flag.
                    features[propertyInfo.Name] = feature.IsEnabled;
                }
            }

            // JObject.FromObject serialises the anonymous objects with member names as JSON keys,
            // so renaming a member here renames the key in the output. The full pixel list is
            // written under "Pixels".
            var jsonOutput = JObject.FromObject(new
            {
                PrintSettings = new
                {
                    PrisatiaVersion = prisatiaVersion,
                    printOrder.PrintSettings.PrintMode,
                    printOrder.PrintSettings.LineSliceLength,
                    printOrder.PrintSettings.ArcSliceLength,
                    printOrder.PrintSettings.NurbSliceLength,
                    printOrder.PrintSettings.TransitionWidth,
                    printOrder.PrintSettings.HasRotatingZAxis,
                    Features = features,
                    PrisatiaData = new
                    {
                        printOrder.PrintOrderStatistics.ToolpathCount,
                        printOrder.PrintOrderStatistics.SliceCount,
                        printOrder.PrintOrderStatistics.CurveCount,
                        printOrder.PrintOrderStatistics.SubpathCount,
                        printOrder.PrintOrderStatistics.PixelCount,
                        printOrder.PrintOrderStatistics.PrintDuration,
                        printOrder.PrintOrderStatistics.PrintVolume
                    }
                },
                printOrder.Pixels
            });

            // The content is returned, not written. The caller receives it in the OutputFile.
            return new OutputFile(saveLocation, jsonOutput.ToString(), FileType.Json, exportMethod);
        }

        public static OutputFile GenerateGcodeFile(PrintOrder printOrder, string saveLocation, string timeStamp, ExportMethod exportMethod)
        {
            // Emits one "G1 X Y Z" line per pixel, in toolpath order. Only the folder and base
            // name are checked here.
            if (string.IsNullOrEmpty(saveLocation))
            {
                throw new ArgumentNullException(nameof(saveLocation));
            }

            if (string.IsNullOrEmpty(timeStamp))
            {
                throw new ArgumentNullException(nameof(timeStamp));
            }

            var output = new StringBuilder();

            saveLocation = saveLocation + "\\" + timeStamp + ".gcode";

            // The header block uses ";", the G-code comment character, as its line prefix.
            output.AppendLine(GenerateSettings(printOrder, ";"));

            // A single feed rate of 600.0 is set once, before any move, and applies to the whole
            // file.
            output.AppendLine("F600.0");

            //Looping over each toolpath for settings and pixel iteration
            foreach (var toolpath in printOrder.Toolpaths)
            {
                // Each toolpath starts with its own header block. sliceCount restarts per
                // toolpath, so layer numbers begin at 1 again.
                output.AppendLine(GenerateSettings(toolpath, ";"));

                var sliceCount = 0;

                foreach (var slice in toolpath.Slices)
                {
                    sliceCount++;

                    // The leading "\n" plus AppendLine leaves a blank line before each layer
                    // marker.
                    output.AppendLine($"\n;Layer number {sliceCount}");

                    foreach (var curve in slice.Curves)
                    {
                        foreach (var subpath in curve.Subpaths)
                        {
                            foreach (var pixel in subpath.Pixels)
                            {
                                output.AppendLine(GenerateGcodeForPixel(pixel));
                            }
                        }
                    }
                }
            }

            return new OutputFile(saveLocation, output.ToString(), FileType.Gcode, exportMethod);
        }

        public static OutputFile GenerateMpf(PrintOrder printOrder, string saveLocation, string timeStamp, ExportMethod exportMethod)
        {
            // Builds a program that positions the tool, stops, prints each toolpath with its own
            // extruder settings and a per-layer feed rate, then moves away and ends. Pixels must
            // be non-null and, because First() is used, non-empty; an empty list throws
            // InvalidOperationException.
            if (printOrder.Pixels == null)
            {
                throw new ArgumentNullException(nameof(printOrder.Pixels));
            }

            if (string.IsNullOrEmpty(saveLocation))
            {
                throw new ArgumentNullException(nameof(saveLocation));
            }

            if (string.IsNullOrEmpty(timeStamp))
            {
                throw new ArgumentNullException(nameof(timeStamp));
            }

            // The Mpf feature supplies the Z translation, both material numbers and the layer time
            // used below.
            var mpf = printOrder.PrintSettings.Features.Mpf;

            var output = new StringBuilder();

            saveLocation = saveLocation + "\\" + timeStamp + ".mpf";

            output.AppendLine(GenerateSettings(printOrder, ";"));

            // The preamble order is work offset, Z translation, CYCLE832 call, pumps stopped, then
            // an orientation move before any XY travel.
            output.AppendLine("G54");
            output.AppendLine($"TRANS Z {mpf.ZTranslation.ToString(CultureInfo.InvariantCulture)}");
            output.AppendLine("CYCLE832(2,_finish,1)");
            /*----- stop pumps -----*/
            output.AppendLine("extruderspeed(0,0,1)");
            /*----- position the robot -----*/
            output.AppendLine("G1 A-180 B0 C60 F6000");
            // Travels to the first pixel's XY at z400 and then lowers to Z1.5. M0 is a program
            // stop, so printing waits until the run is resumed.
            output.AppendLine($"G1 X{printOrder.Pixels.First().X.ToString(CultureInfo.InvariantCulture)} y{printOrder.Pixels.First().Y.ToString(CultureInfo.InvariantCulture)} z400 F12000");
            output.AppendLine("G1 Z1.5 F5000");
            output.AppendLine("M0");
            /*---  --- print ---  ---*/

            //Looping over each toolpath for settings and pixel iteration
            foreach (var toolpath in printOrder.Toolpaths)
            {
                // Each toolpath starts the extruder with its layer width, layer height and
                // material one. Invariant culture keeps a dot as the decimal separator in any
                // locale.
                output.AppendLine($"extruderspeed({toolpath.ToolpathSettings.LayerWidth.ToString(CultureInfo.InvariantCulture)},{toolpath.ToolpathSettings.LayerHeight.ToString(CultureInfo.InvariantCulture)},{mpf.MaterialNumberOne.ToString(CultureInfo.InvariantCulture)})\n");
                output.AppendLine(GenerateSettings(toolpath, ";"));

                var sliceCount = 0;

                foreach (var slice in toolpath.Slices)
                {
                    sliceCount++;

                    output.AppendLine($"\n;Layer number {sliceCount}");

                    // First set of bases are done and we swap to the second set of bases
                    if (toolpath.Slices.Count > 1 && slice == toolpath.Slices[1])
                    {
                        // Reached only at the toolpath's second slice. Material two is set once,
                        // just before that slice's first move. A toolpath with a single slice
                        // never switches material.
                        output.AppendLine($"\nextruderspeed({toolpath.ToolpathSettings.LayerWidth.ToString(CultureInfo.InvariantCulture)},{toolpath.ToolpathSettings.LayerHeight.ToString(CultureInfo.InvariantCulture)},{mpf.MaterialNumberTwo.ToString(CultureInfo.InvariantCulture)})\n");
                    }

                    // The feed rate makes each layer last LayerTime: total curve length divided by
                    // LayerTime / 60. For example, 1800 mm of curves and a LayerTime of 90 give
                    // 1800 / 1.5 = 1200, written as F1200. A LayerTime of zero gives a non-finite
                    // value.
                    var feedRate = slice.GetCurvesLengthInMM() / (mpf.LayerTime / 60f);
                    output.AppendLine($"F{feedRate.ToString(CultureInfo.InvariantCulture)}");

                    foreach (var curve in slice.Curves)
                    {
                        foreach (var subpath in curve.Subpaths)
                        {
                            foreach (var pixel in subpath.Pixels)
                            {
                                output.AppendLine(GenerateGcodeForPixel(pixel));
                            }
                        }
                    }

                }
                // Pumps stop at the end of every toolpath. The extruderspeed line at the top of
                // the next toolpath starts them again.
                output.AppendLine("\nextruderspeed(0,0,1)");
            }



            /*--- end ---*/
            output.AppendLine("\nH[10]=1");
            // The end sequence switches to G91, moves with the first pixel's XY and z200, then M30
            // ends the program.
            output.AppendLine("G91");
            output.AppendLine(";STOPRE");
            output.AppendLine($"G1 X{printOrder.Pixels.First().X.ToString(CultureInfo.InvariantCulture)} y{printOrder.Pixels.First().Y.ToString(CultureInfo.InvariantCulture)} z200");
            output.AppendLine("M30");

            // Like the other generators, returns content and path without writing the file.
            return new OutputFile(saveLocation, output.ToString(), FileType.Mpf, exportMethod);
        }


        public static List<OutputFile> GenerateSysCodeFiles(PrintOrder printOrder, string saveLocation, ExportMethod exportMethod, string prisatiaVersion = "Unknown")
        {
            // Splits the pixel stream into modules of at most 500 robot targets, named newpos0,
            // newpos1 and so on, then adds mainvars.sys describing the split. Unlike the other
            // generators, this one creates the SysFiles folder on disk at once.
            if (printOrder.Pixels == null)
            {
                throw new ArgumentNullException(nameof(printOrder.Pixels));
            }

            if (string.IsNullOrEmpty(saveLocation))
            {
                throw new ArgumentNullException(nameof(saveLocation));
            }

            var fileDictionary = new Dictionary<string, string>();
            var outputFiles = new List<OutputFile>();
            var stringBuilder = new StringBuilder();

            // CreateDirectory leaves an existing folder as it is, so repeated exports reuse the
            // same SysFiles folder.
            Directory.CreateDirectory(saveLocation + "\\SysFiles");
            saveLocation += "\\SysFiles";
            // The chunk size also goes into mainvars.sys as SetSize, so both must stay in step.
            var pixelsInEachFile = 500;
            // Counts emitted pixels across all toolpaths. It drives the module boundaries and the
            // numbered target names.
            var pixelIndex = 0;
            var fileCount = 0;
            // Kept outside the loops so a toolpath header is written only when the toolpath
            // changes, which can happen in the middle of a module.
            Toolpath currentToolpath = null;
            var transitionFeature = printOrder.PrintSettings.Features.TransitionTweaker;
            var gantryFeature = printOrder.PrintSettings.Features.GantryRobot;
            // Only the transition branch sets and reads this flag.
            var shouldPumpBeOn = 1;

            // With the gantry enabled, only pixels that are also in printOrder.Pixels are emitted,
            // matched by Pixel's equality through the HashSet. Without the gantry the set is null
            // and never read, because the check below tests IsEnabled first.
            var remainingPixels = gantryFeature.IsEnabled ? new HashSet<Pixel>(printOrder.Pixels) : null;

            foreach (var toolpath in printOrder.Toolpaths)
            {
                Slice currentSlice = null;
                int sliceCount = 0;
                foreach (var slice in toolpath.Slices)
                {
                    sliceCount++;

                    foreach (var curve in slice.Curves)
                    {
                        foreach (var subpath in curve.Subpaths)
                        {
                            foreach (var pixel in subpath.Pixels)
                            {
                                if (gantryFeature.IsEnabled && !remainingPixels.Contains(pixel))
                                    continue;

                                // Opens a new module whenever the emitted count is a multiple of
                                // 500, including the very first pixel.
                                if (pixelIndex % pixelsInEachFile == 0 || pixelIndex == 0)
                                {
                                    stringBuilder.AppendLine($"MODULE newpos{fileCount}(SYSMODULE)");
                                }

                                if (currentToolpath != toolpath)
                                {
                                    stringBuilder.AppendLine(GenerateSettings(toolpath, "!"));
                                    currentToolpath = toolpath;
                                }

                                // currentSlice is reset to null for each toolpath, so the first
                                // emitted pixel of every toolpath writes a layer marker.
                                if (currentSlice != slice)
                                {
                                    stringBuilder.AppendLine($"!Layer number {sliceCount}");
                                    currentSlice = slice;
                                }

                                // Picks the target format. The transition tweaker wins over the
                                // gantry. Gantry without transition writes "0" for zero external
                                // axes, and plain mode writes "9E+09".
                                if (transitionFeature.IsEnabled)
                                {
                                    // The pump flag is 0 for pixel types listed in
                                    // PixelsTypesToDisablePumping and 1 otherwise, decided per
                                    // pixel.
                                    shouldPumpBeOn = transitionFeature.PixelsTypesToDisablePumping.Contains(pixel.PixelType) ? 0 : 1;
                                    // pixelIndex + 1 makes target names 1-based and continuous
                                    // across modules, so newpos1 starts at printingPoints501.
                                    stringBuilder.AppendLine(GenerateSysCodeForPixelWithTransition(pixel, pixelIndex + 1, shouldPumpBeOn));
                                }
                                else if (gantryFeature.IsEnabled)
                                {
                                    stringBuilder.AppendLine(GenerateSysCodeForPixelWithoutTransition(pixel, pixelIndex + 1, defaultExternalAxisValue: false));
                                }
                                else
                                {
                                    stringBuilder.AppendLine(GenerateSysCodeForPixelWithoutTransition(pixel, pixelIndex + 1, defaultExternalAxisValue: true));
                                }

                                pixelIndex++;

                                // Closes a module after every 500th pixel or at the last pixel.
                                // For example, 1200 pixels give newpos0 (1–500), newpos1
                                // (501–1000) and newpos2 (1001–1200), leaving fileCount at 3. The
                                // last module closes only when pixelIndex equals
                                // printOrder.Pixels.Count, so the walk must emit exactly that many
                                // pixels.
                                if ((pixelIndex % pixelsInEachFile == 0 && pixelIndex != 0) || pixelIndex == printOrder.Pixels.Count)
                                {
                                    stringBuilder.AppendLine("ENDMODULE\r\n");
                                    fileDictionary.Add($"{saveLocation}\\newpos{fileCount}.sys", stringBuilder.ToString());
                                    outputFiles.Add(new OutputFile($"{saveLocation}\\newpos{fileCount}.sys", stringBuilder.ToString(), FileType.Sys, exportMethod));
                                    // ToString has already copied the module text, so the builder
                                    // can be cleared and reused for the next module.
                                    stringBuilder.Clear();
                                    fileCount++;
                                }
                            }
                        }
                    }
                }
            }

            // mainvars.sys is added last and records the final fileCount as TotalFiles.
            fileDictionary.Add($"{saveLocation}\\mainvars.sys", GenerateSysCodeStartFile(printOrder, fileCount, pixelsInEachFile, prisatiaVersion));
            outputFiles.Add(new OutputFile($"{saveLocation}\\mainvars.sys", GenerateSysCodeStartFile(printOrder, fileCount, pixelsInEachFile, prisatiaVersion), FileType.Sys, exportMethod));

            return outputFiles;
        }

        private static string GenerateSettings(Toolpath toolpath, string comment)
        {
            // Per-toolpath header with layer height, layer width, object height and layer count,
            // each line starting with the given comment prefix. The numbers use the current
            // culture, not invariant.
            var builder = new StringBuilder();
            builder.AppendLine($"{comment}Object information:");
            builder.AppendLine($"{comment}Layer height: {toolpath.ToolpathSettings.LayerHeight}mm");
            builder.AppendLine($"{comment}Layer width: {toolpath.ToolpathSettings.LayerWidth}mm");
            builder.AppendLine($"{comment}Object height: {toolpath.ObjectHeight}mm");
            builder.AppendLine($"{comment}Layer count: {toolpath.LayerCount}");

            return builder.ToString();
        }


        private static string GenerateSysCodeForPixelWithTransition(Pixel pixel, int pixelIndex, int shouldPumpBeOn, bool defaultExternalAxisValue = true)
        {
            // A target with a pump flag: position, quaternion, the fixed [0, 0, 0, 0] field and
            // external axes sit in an inner bracket, and the flag follows as a second field,
            // giving "[[[x, y, z], [q0, q1, q2, q3], [0, 0, 0, 0], [e1..e6]], 1];". Coordinates
            // are rounded to three decimals.
            if (pixel == null)
            {
                throw new ArgumentNullException(nameof(pixel));
            }

            var posX = Math.Round(pixel.X, 3).ToString(CultureInfo.InvariantCulture);
            var posY = Math.Round(pixel.Y, 3).ToString(CultureInfo.InvariantCulture);
            var posZ = Math.Round(pixel.Z, 3).ToString(CultureInfo.InvariantCulture);

            return $"\tCONST robtarget printingPoints{pixelIndex} := " +
                   $"[[" +
                   $"[{posX}, {posY}, {posZ}], " +
                   $"{GenerateQuaternions(pixel)}" +
                   $"[0, 0, 0, 0], " +
                   $"{GenerateExternalAxis(pixel, defaultExternalAxisValue)}" +
                   $"], " +
                   $"{shouldPumpBeOn}];";
        }

        private static string GenerateSysCodeForPixelWithoutTransition(Pixel pixel, int pixelIndex, bool defaultExternalAxisValue = true)
        {
            // Same fields as the transition variant, but in a single bracket with no pump field.
            if (pixel == null)
            {
                throw new ArgumentNullException(nameof(pixel));
            }

            var posX = Math.Round(pixel.X, 3).ToString(CultureInfo.InvariantCulture);
            var posY = Math.Round(pixel.Y, 3).ToString(CultureInfo.InvariantCulture);
            var posZ = Math.Round(pixel.Z, 3).ToString(CultureInfo.InvariantCulture);

            return $"\tCONST robtarget printingPoints{pixelIndex} := " +
                   $"[[{posX}, {posY}, {posZ}], " +
                   $"{GenerateQuaternions(pixel)}" +
                   $"[0, 0, 0, 0], " +
                   $"{GenerateExternalAxis(pixel, defaultExternalAxisValue)}" +
                   $"];";
        }

        private static string GenerateQuaternions(Pixel pixel)
        {
            // MathService turns the Euler angles Rx, Ry and Rz into four components, printed
            // unrounded in invariant culture. The trailing ", " lets callers append the next field
            // directly.
            MathService.EulerToQuaternions(pixel.Rx, pixel.Ry, pixel.Rz, out var q0, out var q1, out var q2, out var q3);

            var strNumbers = new List<string>
                                 {
                                     q0.ToString(CultureInfo.InvariantCulture),
                                     q1.ToString(CultureInfo.InvariantCulture),
                                     q2.ToString(CultureInfo.InvariantCulture),
                                     q3.ToString(CultureInfo.InvariantCulture)
                                 };

            return $"[{strNumbers[0]}, {strNumbers[1]}, {strNumbers[2]}, {strNumbers[3]}], ";
        }

        private static string GenerateExternalAxis(Pixel pixel, bool defaultExternalAxisValue = true)
        {
            // Six external axes, each passed through ExternalMax and separated by commas, with no
            // trailing separator.
            var stringBuilder = new StringBuilder();
            stringBuilder.Append($"[");
            stringBuilder.Append($"{ExternalMax(pixel.E1, defaultExternalAxisValue)}, ");
            stringBuilder.Append($"{ExternalMax(pixel.E2, defaultExternalAxisValue)}, ");
            stringBuilder.Append($"{ExternalMax(pixel.E3, defaultExternalAxisValue)}, ");
            stringBuilder.Append($"{ExternalMax(pixel.E4, defaultExternalAxisValue)}, ");
            stringBuilder.Append($"{ExternalMax(pixel.E5, defaultExternalAxisValue)}, ");
            stringBuilder.Append($"{ExternalMax(pixel.E6, defaultExternalAxisValue)}");
            stringBuilder.Append($"]");

            return stringBuilder.ToString();
        }

        private static string GenerateSysCodeStartFile(PrintOrder printOrder, int totalFiles, int pixelsInEachFile, string prisatiaVersion = "Unknown")
        {
            // Summary module with a "!" header, then constants: layer count from the statistics,
            // total pixel count, number of newpos modules and the chunk size.
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("MODULE MAINVAR(SYSMODULE)");
            stringBuilder.AppendLine(GenerateSettings(printOrder, "!", prisatiaVersion));
            stringBuilder.AppendLine($"\tCONST num LayerCount := {printOrder.PrintOrderStatistics.SliceCount};");
            stringBuilder.AppendLine($"\tCONST num PIXELS := {printOrder.Pixels.Count};");
            stringBuilder.AppendLine($"\tCONST num TotalFiles := {totalFiles};");
            stringBuilder.AppendLine($"\tCONST num SetSize := {pixelsInEachFile};");
            stringBuilder.AppendLine("ENDMODULE");
            return stringBuilder.ToString();
        }


        private static string GenerateGcodeForPixel(Pixel pixel)
        {
            // Coordinates are rounded to two decimals, so 10.126 is written as 10.13. The format
            // is "G1 X.. Y.. Z..".
            if (pixel == null)
            {
                throw new ArgumentNullException(nameof(pixel));
            }

            string posX = Math.Round(pixel.X, 2).ToString(CultureInfo.InvariantCulture);
            string posY = Math.Round(pixel.Y, 2).ToString(CultureInfo.InvariantCulture);
            string posZ = Math.Round(pixel.Z, 2).ToString(CultureInfo.InvariantCulture);

            return $"G1 X{posX} Y{posY} Z{posZ}";
        }

        private static string GenerateSettings(PrintOrder printOrder, string commentCharacter, string prisatiaVersion = "Unknown")
        {
            // Print-order header shared by the G-code and Mpf files (";") and mainvars.sys ("!").
            // The G-code and Mpf callers pass no version, so their headers show "Unknown".
            var stringBuilder = new StringBuilder();

            stringBuilder.AppendLine($"{commentCharacter}Prisatia version: {prisatiaVersion}");
            //Setting Information
            stringBuilder.AppendLine($"{commentCharacter}Print configuration");
            stringBuilder.AppendLine($"{commentCharacter}     PrintMode: {printOrder.PrintSettings.PrintMode}");
            stringBuilder.AppendLine($"{commentCharacter}     Line slice lenght: {printOrder.PrintSettings.LineSliceLength}mm");
            stringBuilder.AppendLine($"{commentCharacter}     Arc slice lenght: {printOrder.PrintSettings.ArcSliceLength}mm");
            stringBuilder.AppendLine($"{commentCharacter}     Nurb slice lenght: {printOrder.PrintSettings.NurbSliceLength}mm");
            stringBuilder.AppendLine($"{commentCharacter}     Transition width: {printOrder.PrintSettings.TransitionWidth}mm");

            if (printOrder.PrintSettings.HasRotatingZAxis)
            {
                stringBuilder.AppendLine($"{commentCharacter}     Rotating Z: Ativated");
            }
            else
            {
                stringBuilder.AppendLine($"{commentCharacter}     Rotating Z: Deactivated");
            }


            //Features
            stringBuilder.AppendLine($"\n{commentCharacter}Features:");
            // Uses the same reflection filter as the JSON export, so the header lists the same
            // features as the JSON file.
            var featureProperties = printOrder.PrintSettings.Features.GetType().GetProperties();

            for (int i = 0; i < featureProperties.Length; i++)
            {
                var propertyInfo = featureProperties[i];
                if (propertyInfo.PropertyType.IsSubclassOf(typeof(FeatureBase)))
                {
                    var feature = (FeatureBase)propertyInfo.GetValue(printOrder.PrintSettings.Features);

                    stringBuilder.AppendLine($"{commentCharacter}     {propertyInfo.Name}: {feature.IsEnabled}");

                    // Details are printed only for enabled features. The type checks are separate
                    // ifs, so a feature matching several types would print several blocks.
                    if (feature.IsEnabled)
                    {
                        if (feature is LegExtension legExtension)
                        {
                            stringBuilder.AppendLine($"{commentCharacter}          LegLength: {legExtension.LegLength}mm");
                            stringBuilder.AppendLine($"{commentCharacter}          IsLocked: {legExtension.IsLocked}");
                            stringBuilder.AppendLine($"{commentCharacter}          LeftFront:   {legExtension.LeftFront.CurExtension}mm");
                            stringBuilder.AppendLine($"{commentCharacter}          MiddleBack:  {legExtension.MiddleBack.CurExtension}mm");
                            stringBuilder.AppendLine($"{commentCharacter}          RightFront:  {legExtension.RightFront.CurExtension}mm");
                        }

                        if (feature is Track track)
                        {
                            stringBuilder.AppendLine($"{commentCharacter}          TrackLength: {track.TrackLength}mm");
                            stringBuilder.AppendLine($"{commentCharacter}          StartOffset: {track.StartOffset}mm");
                            stringBuilder.AppendLine($"{commentCharacter}          DeadbandRadius: {track.DeadbandRadius}mm");
                            stringBuilder.AppendLine($"{commentCharacter}          RollingAverage: {track.RollingAverage}");
                        }

                        if (feature is GantryRobot gantryRobot)
                        {
                            stringBuilder.AppendLine($"{commentCharacter}          ToolLength: {gantryRobot.ToolLength}mm");
                            stringBuilder.AppendLine($"{commentCharacter}          DeadbandRatio: {gantryRobot.DeadbandRatio}");
                            stringBuilder.AppendLine($"{commentCharacter}          PrintbedHeight: {gantryRobot.PrintbedHeight}mm");
                        }
                    }
                }
            }

            //Pixel information

            stringBuilder.AppendLine($"\n{commentCharacter}Prisatia data:");
            stringBuilder.AppendLine($"{commentCharacter}     Number of toolpath: {printOrder.PrintOrderStatistics.ToolpathCount}");
            stringBuilder.AppendLine($"{commentCharacter}     Layer count: {printOrder.PrintOrderStatistics.SliceCount}");
            stringBuilder.AppendLine($"{commentCharacter}     Curve count: {printOrder.PrintOrderStatistics.CurveCount}");
            stringBuilder.AppendLine($"{commentCharacter}     Subpaths count: {printOrder.PrintOrderStatistics.SubpathCount}");
            stringBuilder.AppendLine($"{commentCharacter}     Pixel count: {printOrder.PrintOrderStatistics.PixelCount}");
            stringBuilder.AppendLine($"{commentCharacter}     Duration: {printOrder.PrintOrderStatistics.PrintDuration} min");
            stringBuilder.AppendLine($"{commentCharacter}     Volume: {printOrder.PrintOrderStatistics.PrintVolume} m^3");

            return stringBuilder.ToString();
        }

        private static string ExternalMax(float external, bool defaultExternalAxisValue)
        {
            // Only an exact zero takes this branch. A tiny value such as 0.0001 skips it and is
            // rounded to "0" below, even when the default would be "9E+09".
            if (external == 0f)
            {
                return !defaultExternalAxisValue ? "0" : "9E+09";// Default value
            }

            // Non-zero values are rounded to three decimals in invariant culture, so 250.12345
            // becomes "250.123".
            return Math.Round(external, 3).ToString(CultureInfo.InvariantCulture);
        }
    }
}
