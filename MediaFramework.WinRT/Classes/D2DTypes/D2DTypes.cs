/*
 * Integer enums that mirror the DirectWrite font and text layout settings, using the same names
 * and numeric values. The player casts each chosen member to int and stores it as a text logo
 * property. Changing a value therefore changes the number the video effect receives.
 */
namespace VisioForge.MediaFramework.WinRT.Classes.D2DTypes
{
    public enum FontStretch
    {
        DWRITE_FONT_STRETCH_UNDEFINED = 0,
        DWRITE_FONT_STRETCH_ULTRA_CONDENSED = 1,
        DWRITE_FONT_STRETCH_EXTRA_CONDENSED = 2,
        DWRITE_FONT_STRETCH_CONDENSED = 3,
        DWRITE_FONT_STRETCH_SEMI_CONDENSED = 4,
        DWRITE_FONT_STRETCH_NORMAL = 5,
        /// <summary>
        /// NORMAL and MEDIUM share the value 5, so they compare equal and cast to the same int.
        /// </summary>
        DWRITE_FONT_STRETCH_MEDIUM = 5,
        DWRITE_FONT_STRETCH_SEMI_EXPANDED = 6,
        DWRITE_FONT_STRETCH_EXPANDED = 7,
        DWRITE_FONT_STRETCH_EXTRA_EXPANDED = 8,
        DWRITE_FONT_STRETCH_ULTRA_EXPANDED = 9
    };

    public enum FontStyle
    {
        DWRITE_FONT_STYLE_NORMAL = 0,
        DWRITE_FONT_STYLE_OBLIQUE = 1,
        DWRITE_FONT_STYLE_ITALIC = 2
    };

    public enum FontWeight
    {
        DWRITE_FONT_WEIGHT_THIN = 100,

        /// <summary>
        /// Several weights are aliases with the same value. For example, EXTRA_LIGHT and
        /// ULTRA_LIGHT are both 200, NORMAL and REGULAR are both 400, and BLACK and HEAVY are both
        /// 900.
        /// </summary>
        DWRITE_FONT_WEIGHT_EXTRA_LIGHT = 200,

        DWRITE_FONT_WEIGHT_ULTRA_LIGHT = 200,

        DWRITE_FONT_WEIGHT_LIGHT = 300,

        DWRITE_FONT_WEIGHT_SEMI_LIGHT = 350,

        DWRITE_FONT_WEIGHT_NORMAL = 400,

        DWRITE_FONT_WEIGHT_REGULAR = 400,

        DWRITE_FONT_WEIGHT_MEDIUM = 500,

        DWRITE_FONT_WEIGHT_DEMI_BOLD = 600,

        DWRITE_FONT_WEIGHT_SEMI_BOLD = 600,

        DWRITE_FONT_WEIGHT_BOLD = 700,

        DWRITE_FONT_WEIGHT_EXTRA_BOLD = 800,

        DWRITE_FONT_WEIGHT_ULTRA_BOLD = 800,

        DWRITE_FONT_WEIGHT_BLACK = 900,

        DWRITE_FONT_WEIGHT_HEAVY = 900,

        DWRITE_FONT_WEIGHT_EXTRA_BLACK = 950,

        DWRITE_FONT_WEIGHT_ULTRA_BLACK = 950
    }

    public enum ParagraphAlignment
    {
        /// <summary>
        /// The values do not follow visual order: CENTER is 2 and comes after FAR, which is 1.
        /// </summary>
        DWRITE_PARAGRAPH_ALIGNMENT_NEAR = 0,
        DWRITE_PARAGRAPH_ALIGNMENT_FAR = 1,
        DWRITE_PARAGRAPH_ALIGNMENT_CENTER = 2
    }

    public enum ReadingDirection
    {
        DWRITE_READING_DIRECTION_LEFT_TO_RIGHT = 0,
        DWRITE_READING_DIRECTION_RIGHT_TO_LEFT = 1
    };

    public enum TextAlignment
    {
        DWRITE_TEXT_ALIGNMENT_LEADING = 0,
        DWRITE_TEXT_ALIGNMENT_TRAILING = 1,
        DWRITE_TEXT_ALIGNMENT_CENTER = 2,
        DWRITE_TEXT_ALIGNMENT_JUSTIFIED = 3
    }

    public enum WordWrapping
    {
        DWRITE_WORD_WRAPPING_WRAP = 0,
        DWRITE_WORD_WRAPPING_NO_WRAP = 1
    };
}
