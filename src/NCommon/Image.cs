/*
 * Enumerates image bit depths, color types and file formats, each numbered from 0 in declared
 * order.
 */
namespace NCommon.Image {
    public enum BitDepth{
        B1,
        B2,
        B4,
        B8,
        B16,
    }

    public enum ColorType{
        GRAY,
        GRAYA,
        PALETTE,
        RGB,
        ARGB,
        CMYK,
    }

    public enum Format{
        unknown,
        png,
        tiff,
        jpeg,
        hdphoto,
    }
}
