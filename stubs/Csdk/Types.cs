// Stand-in for the types of the OCR engine SDK (Nuance.OmniPage.CSDK): only the enums, structs
// and the progress callback class that CsdkOcrEngine uses. The work is done in RecAPI.cs (with
// tesseract, ImageMagick and poppler); the scanner is a folder named by BELSAVAN_SCANNER_DIR.
using System;

namespace Nuance.OmniPage.CSDK
{
    public enum RECERR
    {
        RE_OK = 0,
        RE_ERROR,
        RE_INVALIDPARAMETER,
        RE_UNKNOWN_LANGUAGE,
        RE_SCANNER_NOT_READY,
        RE_SCANNING_NOPAPER,
        RE_SCANNING_CANCELLED,
        RE_SCANNING_ENDOFJOB,
        RE_SCANNING_ENDORSERPAUSE,
        RE_BATCH_INCOMPLETE
    }

    /// <summary>
    /// Rotation of an image. kRecDetectImgSkew reports it in the way CsdkOcrEngine's switch reads
    /// it (see RecAPI.kRecDetectImgSkew).
    /// </summary>
    [Flags]
    public enum IMG_ROTATE
    {
        IMGR_NOROTATION = 0,
        IMGR_CLOCK = 1,
        IMGR_ANTICLOCK = 2,
        IMGR_180 = 4,
        IMG_BOTHMIRROR = 8,
        IMG_ANTIMIRROR = 16
    }

    public enum LANGUAGES { LANG_ENG, LANG_GER, LAST }

    public enum LANG_ENA { LANG_DIS, LANG_ENA }

    public enum ZONETYPE { ZT_FLOWTEXT, ZT_GRAPHIC }

    public enum IMAGEINDEX { II_CURRENT }

    public enum FILEOPENMODE { IMGF_READ }

    public enum IMF_FORMAT { FF_TIFNO }

    public enum DOCOPENMODE { DOM_READWRITE }

    /// <summary>PD_ONE_COLUMN reads the page as one column (tesseract --psm 4), PD_COLUMNS finds columns (--psm 3).</summary>
    public enum PAGEDESCRIPTION { PD_ONE_COLUMN, PD_COLUMNS }

    public enum IMG_DESKEW { IMGD_OFF }

    public enum SCAN_INI { INI_USEXSCANMAN }

    public enum RSDII { RSD_8 }

    [Flags]
    public enum RSDST { RSD_WAITUSER = 1, RSD_CHANGED = 2 }

    /// <summary>Paper source of the scanner; the folder of pages counts as a document feeder.</summary>
    public enum RSDAS { RSD_FLATBED, RSD_ADF }

    public struct ZONE
    {
        public ZONETYPE type;
    }

    public struct SIZE
    {
        public int cx;
        public int cy;
    }

    public struct IMG_INFO
    {
        public int BitsPerPixel;
        public uint BytesPerLine;
        public SIZE DPI;
        public bool IsPalette;
        public SIZE Size;
    }

    public class PROGRESSMONITOR
    {
        public int Percent;
    }

    /// <summary>
    /// Progress callback set by kRecSetCBProgMon; returning anything but RE_OK stops the running
    /// operation, which then returns that code.
    /// </summary>
    public abstract class PROGMON_CB
    {
        public abstract RECERR CallBack(PROGRESSMONITOR progressMonitor);
    }
}
