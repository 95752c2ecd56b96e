// Stand-in for the OCR engine SDK (Nuance.OmniPage.CSDK): RecAPI and RecAPIPlus with only the
// calls CsdkOcrEngine makes, done with Debian's tools. A loaded page is an image file in the temp
// folder, written by ImageMagick's convert (PDF pages by pdftoppm at 300 dpi); tesseract reads it
// with the languages set by kRecSetLanguages, and the document export writes its lines as RTF.
// Handles are numbers in a table of the open files, pages and documents.
// Scanner: the environment setting BELSAVAN_SCANNER_DIR names a folder of page images (the scanner
// list itself comes from the native stand-in, ../KernelAPI/kernelapi.c). Each scan (kRecLoadImg
// with the file handle -1) takes the first page of the next file in name order; after the last
// file it starts again at the first, so repeated single scans and stack scans keep working. A
// folder without files fails with RE_SCANNING_NOPAPER.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Nuance.OmniPage.CSDK
{
    public static class RecAPI
    {
        private const string ScannerDirSetting = "BELSAVAN_SCANNER_DIR";

        /// <summary>Tesseract's names of the LANGUAGES, and the names kRecFindLanguage knows.</summary>
        private static readonly string[] s_tesseractLanguages = { "eng", "deu" };
        private static readonly string[] s_languageNames = { "en", "de" };

        private class ImgFile
        {
            public string Path;
            public bool IsPdf;
            public int PageCount;
            public int NextPage;
        }

        /// <summary>A loaded page: its image file and the recognition data of tesseract.</summary>
        internal class Img
        {
            public string File;
            /// <summary>Rows of tesseract's TSV output (12 columns; level 2 is a block, 5 a word).</summary>
            public List<string[]> Rows;
            public List<ZONETYPE> Zones;
            public List<string> Lines;
        }

        private static readonly Dictionary<long, object> s_handles = new Dictionary<long, object>();
        private static long s_lastHandle;
        private static PROGMON_CB s_progressMonitor;
        private static string s_languages = "";
        private static int s_pageSegmentation = 3;
        private static int s_nextSheet;
        [ThreadStatic] private static RECERR t_lastError;
        [ThreadStatic] private static string t_lastErrorText;

        internal static IntPtr NewHandle(object value)
        {
            lock (s_handles)
            {
                s_handles[++s_lastHandle] = value;
                return new IntPtr(s_lastHandle);
            }
        }

        internal static T Get<T>(IntPtr handle) where T : class
        {
            lock (s_handles)
            {
                object value;
                s_handles.TryGetValue(handle.ToInt64(), out value);
                return value as T;
            }
        }

        internal static object Remove(IntPtr handle)
        {
            lock (s_handles)
            {
                object value;
                if (s_handles.TryGetValue(handle.ToInt64(), out value))
                    s_handles.Remove(handle.ToInt64());
                return value;
            }
        }

        internal static RECERR Fail(RECERR error, string text)
        {
            t_lastError = error;
            t_lastErrorText = text;
            return error;
        }

        internal static RECERR BadHandle()
        {
            return Fail(RECERR.RE_INVALIDPARAMETER, "The handle names no open image, page or document.");
        }

        private static string Quote(string argument)
        {
            return "\"" + argument.Replace("\"", "\\\"") + "\"";
        }

        private static string TempName(string extension)
        {
            return Path.Combine(Path.GetTempPath(), "csdk-" + Guid.NewGuid().ToString("N") + extension);
        }

        private static RECERR Progress(int percent)
        {
            PROGMON_CB monitor = s_progressMonitor;
            if (monitor == null)
                return RECERR.RE_OK;
            PROGRESSMONITOR progress = new PROGRESSMONITOR();
            progress.Percent = percent;
            return monitor.CallBack(progress);
        }

        /// <summary>
        /// Runs a tool and returns its standard output. With a percent range the progress callback
        /// is called while the tool runs, rising from the first value to the second; an answer
        /// other than RE_OK kills the tool and is returned.
        /// </summary>
        private static RECERR Run(string program, string arguments, out string output, int fromPercent = -1, int toPercent = -1)
        {
            output = null;
            ProcessStartInfo startInfo = new ProcessStartInfo(program, arguments);
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;
            startInfo.StandardOutputEncoding = Encoding.UTF8;
            Process process;
            try
            {
                process = Process.Start(startInfo);
            }
            catch (Exception e)
            {
                return Fail(RECERR.RE_ERROR, program + ": " + e.Message);
            }
            using (process)
            {
                var stdout = process.StandardOutput.ReadToEndAsync();
                var stderr = process.StandardError.ReadToEndAsync();
                int percent = fromPercent;
                do
                {
                    RECERR answer = fromPercent < 0 ? RECERR.RE_OK : Progress(percent);
                    if (answer != RECERR.RE_OK)
                    {
                        process.Kill();
                        process.WaitForExit();
                        return Fail(answer, "Stopped by the progress monitor.");
                    }
                    // Each step covers an eighth of the way left, so the value stays below the end.
                    percent += (toPercent - percent) / 8;
                }
                while (!process.WaitForExit(200));
                process.WaitForExit();
                output = stdout.Result;
                if (process.ExitCode != 0)
                    return Fail(RECERR.RE_ERROR, program + " failed: " + stderr.Result.Trim());
            }
            return fromPercent < 0 ? RECERR.RE_OK : Progress(toPercent);
        }

        private static RECERR ScannerFolder(out string folder)
        {
            folder = Environment.GetEnvironmentVariable(ScannerDirSetting);
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                return Fail(RECERR.RE_SCANNER_NOT_READY, "No scanner: the setting " + ScannerDirSetting + " names no folder of page images.");
            return RECERR.RE_OK;
        }

        private static bool IsPdf(string path)
        {
            byte[] head = new byte[5];
            using (FileStream stream = File.OpenRead(path))
                stream.Read(head, 0, head.Length);
            return Encoding.ASCII.GetString(head) == "%PDF-";
        }

        /// <summary>Writes page number index (from 0) of the file as a new PNG page.</summary>
        private static RECERR LoadPage(string path, bool isPdf, int index, out IntPtr hPage, int fromPercent = -1, int toPercent = -1)
        {
            hPage = IntPtr.Zero;
            string png = TempName(".png");
            string output;
            RECERR result = isPdf
                ? Run("pdftoppm", string.Format("-f {0} -l {0} -r 300 -png -singlefile {1} {2}", index + 1, Quote(path), Quote(png.Substring(0, png.Length - 4))), out output, fromPercent, toPercent)
                : Run("convert", Quote(path + "[" + index + "]") + " -background white -alpha remove -alpha off " + Quote("png:" + png), out output, fromPercent, toPercent);
            if (result != RECERR.RE_OK)
            {
                File.Delete(png);
                return result;
            }
            Img page = new Img();
            page.File = png;
            hPage = NewHandle(page);
            return RECERR.RE_OK;
        }

        /// <summary>Runs tesseract on the page once; its rows serve zone location and recognition.</summary>
        private static RECERR ReadPage(Img page, int fromPercent, int toPercent)
        {
            if (page.Rows != null)
                return Progress(toPercent);
            string output;
            string arguments = Quote(page.File) + " stdout --psm " + s_pageSegmentation;
            if (s_languages.Length > 0)
                arguments += " -l " + s_languages;
            RECERR result = Run("tesseract", arguments + " tsv", out output, fromPercent, toPercent);
            if (result != RECERR.RE_OK)
                return result;
            page.Rows = output.Split('\n').Skip(1).Select(line => line.Split('\t')).Where(row => row.Length == 12).ToList();
            return RECERR.RE_OK;
        }

        private static bool IsWord(string[] row)
        {
            return row[0] == "5" && row[11].Trim().Length > 0;
        }

        public static RECERR kRecSetLicense(string licenseFile, string oemCode) => RECERR.RE_OK;

        public static RECERR kRecScanInit(string configFile, SCAN_INI mode, string defaults) => RECERR.RE_OK;

        public static RECERR kRecSetPdfTagInfo(int sid, bool tagInfo) => RECERR.RE_OK;

        /// <summary>Deskewing is not done; only IMGD_OFF is used.</summary>
        public static RECERR kRecSetImgDeskew(int sid, IMG_DESKEW deskew) => RECERR.RE_OK;

        /// <summary>Images are never rotated; only IMGR_NOROTATION is used.</summary>
        public static RECERR kRecSetImgRotation(int sid, IMG_ROTATE rotation) => RECERR.RE_OK;

        /// <summary>Knows "en" and "de" (tesseract's eng and deu).</summary>
        public static RECERR kRecFindLanguage(string name, ref LANGUAGES language)
        {
            int index = Array.IndexOf(s_languageNames, (name ?? "").Trim().ToLowerInvariant());
            if (index < 0)
                return Fail(RECERR.RE_UNKNOWN_LANGUAGE, "Unknown recognition language \"" + name + "\".");
            language = (LANGUAGES)index;
            return RECERR.RE_OK;
        }

        public static RECERR kRecSetLanguages(int sid, LANG_ENA[] enabled)
        {
            if (enabled == null || enabled.Length < (int)LANGUAGES.LAST)
                return Fail(RECERR.RE_INVALIDPARAMETER, "The language array is too short.");
            s_languages = string.Join("+", s_tesseractLanguages.Where((language, i) => enabled[i] == LANG_ENA.LANG_ENA));
            return RECERR.RE_OK;
        }

        public static RECERR kRecSetPageDescription(int sid, PAGEDESCRIPTION description)
        {
            s_pageSegmentation = description == PAGEDESCRIPTION.PD_ONE_COLUMN ? 4 : 3;
            return RECERR.RE_OK;
        }

        public static RECERR kRecSetCBProgMon(int sid, PROGMON_CB monitor)
        {
            s_progressMonitor = monitor;
            return RECERR.RE_OK;
        }

        public static RECERR kRecOpenImgFile(string fileName, out IntPtr hFile, FILEOPENMODE mode, IMF_FORMAT format)
        {
            hFile = IntPtr.Zero;
            ImgFile file = new ImgFile();
            file.Path = fileName;
            try
            {
                file.IsPdf = IsPdf(fileName);
            }
            catch (Exception e)
            {
                return Fail(RECERR.RE_ERROR, e.Message);
            }
            string output;
            RECERR result = file.IsPdf
                ? Run("pdfinfo", Quote(fileName), out output)
                : Run("identify", "-format \"%n\\n\" " + Quote(fileName), out output);
            if (result != RECERR.RE_OK)
                return result;
            Match count = Regex.Match(output, file.IsPdf ? @"Pages:\s*(\d+)" : @"^(\d+)");
            if (!count.Success)
                return Fail(RECERR.RE_ERROR, "No page count for " + fileName + ".");
            file.PageCount = int.Parse(count.Groups[1].Value);
            hFile = NewHandle(file);
            return RECERR.RE_OK;
        }

        public static RECERR kRecGetImgFilePageCount(IntPtr hFile, out int pageCount)
        {
            ImgFile file = Get<ImgFile>(hFile);
            pageCount = file == null ? 0 : file.PageCount;
            return file == null ? BadHandle() : RECERR.RE_OK;
        }

        /// <summary>
        /// Loads page number page (from 0) of an open file, or its next page for -1. The file
        /// handle -1 scans from the folder scanner, calling the progress monitor.
        /// </summary>
        public static RECERR kRecLoadImg(int sid, IntPtr hFile, out IntPtr hPage, int page)
        {
            hPage = IntPtr.Zero;
            if (hFile == new IntPtr(-1))
            {
                string folder;
                RECERR ready = ScannerFolder(out folder);
                if (ready != RECERR.RE_OK)
                    return ready;
                string[] sheets = Directory.GetFiles(folder).OrderBy(name => name, StringComparer.Ordinal).ToArray();
                if (sheets.Length == 0)
                    return Fail(RECERR.RE_SCANNING_NOPAPER, "No paper: the folder " + folder + " holds no page images.");
                int sheet = s_nextSheet % sheets.Length;
                RECERR scanned = LoadPage(sheets[sheet], IsPdf(sheets[sheet]), 0, out hPage, 0, 100);
                if (scanned == RECERR.RE_OK)
                    s_nextSheet = sheet + 1;
                return scanned;
            }
            ImgFile file = Get<ImgFile>(hFile);
            if (file == null)
                return BadHandle();
            if (page < 0)
                page = file.NextPage;
            if (page >= file.PageCount)
                return Fail(RECERR.RE_INVALIDPARAMETER, "The file " + file.Path + " has no page " + (page + 1) + ".");
            file.NextPage = page + 1;
            return LoadPage(file.Path, file.IsPdf, page, out hPage);
        }

        public static RECERR kRecCloseImgFile(IntPtr hFile)
        {
            return Remove(hFile) is ImgFile ? RECERR.RE_OK : BadHandle();
        }

        /// <summary>Takes an 8-bit grey image without palette, BytesPerLine bytes a row.</summary>
        public static RECERR kRecLoadImgM(int sid, byte[] bitmap, IMG_INFO info, out IntPtr hPage)
        {
            hPage = IntPtr.Zero;
            int width = info.Size.cx, height = info.Size.cy, stride = (int)info.BytesPerLine;
            if (info.BitsPerPixel != 8 || info.IsPalette || width <= 0 || height <= 0 || stride < width || bitmap == null || bitmap.Length < stride * height)
                return Fail(RECERR.RE_INVALIDPARAMETER, "Only an 8-bit grey image without palette can be loaded from memory.");
            Img page = new Img();
            page.File = TempName(".pgm");
            using (FileStream stream = File.Create(page.File))
            {
                byte[] header = Encoding.ASCII.GetBytes(string.Format("P5\n{0} {1}\n255\n", width, height));
                stream.Write(header, 0, header.Length);
                for (int y = 0; y < height; ++y)
                    stream.Write(bitmap, y * stride, width);
            }
            hPage = NewHandle(page);
            return RECERR.RE_OK;
        }

        /// <summary>Writes the page as an uncompressed TIFF.</summary>
        public static RECERR kRecSaveImgF(int sid, string fileName, IMF_FORMAT format, IntPtr hPage, IMAGEINDEX index, bool append)
        {
            Img page = Get<Img>(hPage);
            if (page == null)
                return BadHandle();
            string output;
            return Run("convert", Quote(page.File) + " -compress none " + Quote("tiff:" + fileName), out output);
        }

        public static RECERR kRecFreeImg(IntPtr hPage)
        {
            Img page = Remove(hPage) as Img;
            if (page == null)
                return BadHandle();
            File.Delete(page.File);
            return RECERR.RE_OK;
        }

        /// <summary>
        /// Finds the page's orientation with tesseract's OSD (--psm 0), whose "Rotate: N" is the
        /// clockwise turn that sets the page upright, and reports it the way CsdkOcrEngine's switch
        /// names the orientations: upright (Rotate 0, or no answer as on a page with too little
        /// text) IMGR_CLOCK (Portrait); Rotate 180 IMGR_180 (PortraitUpsideDown); page turned a
        /// quarter clockwise (Rotate 270) IMGR_NOROTATION (Landscape); page turned a quarter
        /// anticlockwise (Rotate 90) IMG_ANTIMIRROR (LandscapeUpsideDown). The skew is not measured.
        /// </summary>
        public static RECERR kRecDetectImgSkew(int sid, IntPtr hPage, out int slope, out IMG_ROTATE rotation)
        {
            slope = 0;
            rotation = IMG_ROTATE.IMGR_CLOCK;
            Img page = Get<Img>(hPage);
            if (page == null)
                return BadHandle();
            string output;
            if (Run("tesseract", Quote(page.File) + " stdout --psm 0", out output) != RECERR.RE_OK)
                return RECERR.RE_OK;
            switch (Regex.Match(output, @"Rotate: (\d+)").Groups[1].Value)
            {
                case "180":
                    rotation = IMG_ROTATE.IMGR_180;
                    break;
                case "270":
                    rotation = IMG_ROTATE.IMGR_NOROTATION;
                    break;
                case "90":
                    rotation = IMG_ROTATE.IMG_ANTIMIRROR;
                    break;
            }
            return RECERR.RE_OK;
        }

        /// <summary>Nothing to do: deskewing and rotation are off.</summary>
        public static RECERR kRecPreprocessImg(int sid, IntPtr hPage)
        {
            return Get<Img>(hPage) == null ? BadHandle() : RECERR.RE_OK;
        }

        /// <summary>
        /// Runs tesseract (progress 0 to 90); each block it finds is a zone, a text zone when it
        /// holds a word, else a graphic one. A page without text has no zones.
        /// </summary>
        public static RECERR kRecLocateZones(int sid, IntPtr hPage)
        {
            Img page = Get<Img>(hPage);
            if (page == null)
                return BadHandle();
            RECERR result = ReadPage(page, 0, 90);
            if (result != RECERR.RE_OK)
                return result;
            page.Zones = page.Rows.Where(row => row[0] == "2")
                .Select(block => page.Rows.Any(row => IsWord(row) && row[2] == block[2]) ? ZONETYPE.ZT_FLOWTEXT : ZONETYPE.ZT_GRAPHIC)
                .ToList();
            return RECERR.RE_OK;
        }

        public static RECERR kRecGetOCRZoneCount(IntPtr hPage, out int zoneCount)
        {
            Img page = Get<Img>(hPage);
            zoneCount = page == null || page.Zones == null ? 0 : page.Zones.Count;
            return page == null ? BadHandle() : RECERR.RE_OK;
        }

        public static RECERR kRecGetOCRZoneInfo(IntPtr hPage, IMAGEINDEX index, out ZONE zone, int zoneIndex)
        {
            zone = new ZONE();
            Img page = Get<Img>(hPage);
            if (page == null || page.Zones == null || zoneIndex < 0 || zoneIndex >= page.Zones.Count)
                return Fail(RECERR.RE_INVALIDPARAMETER, "The page has no zone " + zoneIndex + ".");
            zone.type = page.Zones[zoneIndex];
            return RECERR.RE_OK;
        }

        /// <summary>
        /// Recognises the page with tesseract (its run from kRecLocateZones when there was one;
        /// progress 90 to 100): one line per text line, an empty line between paragraphs.
        /// </summary>
        public static RECERR kRecRecognize(int sid, IntPtr hPage, string zoneFile)
        {
            Img page = Get<Img>(hPage);
            if (page == null)
                return BadHandle();
            RECERR result = ReadPage(page, 90, 100);
            if (result != RECERR.RE_OK)
                return result;
            page.Lines = new List<string>();
            string lastParagraph = null, lastLine = null;
            foreach (string[] word in page.Rows.Where(IsWord))
            {
                string paragraph = word[2] + "." + word[3], line = paragraph + "." + word[4];
                if (line == lastLine)
                    page.Lines[page.Lines.Count - 1] += " " + word[11].Trim();
                else
                {
                    if (lastParagraph != null && paragraph != lastParagraph)
                        page.Lines.Add("");
                    page.Lines.Add(word[11].Trim());
                }
                lastParagraph = paragraph;
                lastLine = line;
            }
            return RECERR.RE_OK;
        }

        public static RECERR kRecFreeRecognitionData(IntPtr hPage)
        {
            Img page = Get<Img>(hPage);
            if (page == null)
                return BadHandle();
            page.Rows = null;
            page.Zones = null;
            page.Lines = null;
            return RECERR.RE_OK;
        }

        /// <summary>The scanner is ready while the setting names a folder.</summary>
        public static RECERR kRecSetScannerSelected(int sid, string scannerName)
        {
            string folder;
            return ScannerFolder(out folder);
        }

        public static RECERR kRecCheckScannerReady(int sid)
        {
            string folder;
            return ScannerFolder(out folder);
        }

        public static RECERR kRecGetScanADF(int sid, out RSDAS paperSource)
        {
            paperSource = RSDAS.RSD_ADF;
            string folder;
            return ScannerFolder(out folder);
        }

        public static RECERR kRecScannerWizardByName(string scannerName, string configFile, bool silent) => RECERR.RE_OK;

        public static RECERR kRecSetScanBitsPerSample(int sid, RSDII bitsPerSample) => RECERR.RE_OK;

        public static RECERR kRecSetScanStartMode(int sid, RSDST startMode) => RECERR.RE_OK;

        public static RECERR kRecGetLastError(out int lastError, out string lastErrorText)
        {
            lastError = (int)t_lastError;
            lastErrorText = t_lastErrorText ?? "";
            return RECERR.RE_OK;
        }

        public static RECERR kRecGetErrorUIText(RECERR error, int lastError, string lastErrorText, out string text)
        {
            text = string.IsNullOrEmpty(lastErrorText) ? "The OCR engine failed: " + error + "." : lastErrorText;
            return RECERR.RE_OK;
        }
    }

    public static class RecAPIPlus
    {
        /// <summary>The pages of a document, each as its recognised lines; kept in memory only.</summary>
        private class Doc
        {
            public List<List<string>> Pages = new List<List<string>>();
        }

        public static RECERR RecInitPlus(string company, string product) => RECERR.RE_OK;

        public static RECERR RecQuitPlus() => RECERR.RE_OK;

        /// <summary>The output is always RTF ("WordPad").</summary>
        public static RECERR RecSetOutputFormat(int sid, string format) => RECERR.RE_OK;

        public static RECERR RecCreateDoc(int sid, string fileName, ref IntPtr hDoc, DOCOPENMODE mode)
        {
            hDoc = RecAPI.NewHandle(new Doc());
            return RECERR.RE_OK;
        }

        /// <summary>Inserts the recognised page at position, or at the end for -1.</summary>
        public static RECERR RecInsertPage(int sid, IntPtr hDoc, IntPtr hPage, int position)
        {
            Doc doc = RecAPI.Get<Doc>(hDoc);
            RecAPI.Img page = RecAPI.Get<RecAPI.Img>(hPage);
            if (doc == null || page == null)
                return RecAPI.BadHandle();
            if (page.Lines == null)
                return RecAPI.Fail(RECERR.RE_ERROR, "The page is not recognised.");
            doc.Pages.Insert(position < 0 || position > doc.Pages.Count ? doc.Pages.Count : position, new List<string>(page.Lines));
            return RECERR.RE_OK;
        }

        /// <summary>Writes the document as RTF, each line a paragraph, pages apart by page breaks.</summary>
        public static RECERR RecConvert2Doc(int sid, IntPtr hDoc, string fileName)
        {
            Doc doc = RecAPI.Get<Doc>(hDoc);
            if (doc == null)
                return RecAPI.BadHandle();
            StringBuilder rtf = new StringBuilder("{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0 Arial;}}\\f0\\fs24\n");
            for (int i = 0; i < doc.Pages.Count; ++i)
            {
                if (i > 0)
                    rtf.Append("\\page\n");
                foreach (string line in doc.Pages[i])
                {
                    foreach (char c in line)
                    {
                        if (c == '\\' || c == '{' || c == '}')
                            rtf.Append('\\').Append(c);
                        else if (c > 127)
                            rtf.Append("\\u").Append((short)c).Append('?');
                        else
                            rtf.Append(c);
                    }
                    rtf.Append("\\par\n");
                }
            }
            try
            {
                File.WriteAllText(fileName, rtf.Append("}\n").ToString(), Encoding.ASCII);
            }
            catch (Exception e)
            {
                return RecAPI.Fail(RECERR.RE_ERROR, e.Message);
            }
            return RECERR.RE_OK;
        }

        public static RECERR RecCloseDoc(int sid, IntPtr hDoc)
        {
            return RecAPI.Remove(hDoc) is Doc ? RECERR.RE_OK : RecAPI.BadHandle();
        }
    }
}
