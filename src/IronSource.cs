/*
 * Defines banner position and size enums whose values start at 1; TABLET_BANNER is marked
 * obsolete.
 */
using System;
public enum IronSourceBannerPosition
{
    TOP = 1,
    BOTTOM = 2
}

public enum IronSourceBannerSize
{
    BANNER = 1,
    /// <summary>
    /// Implicit values continue from BANNER: LARGE_BANNER is 2, RECTANGLE_BANNER 3, TABLET_BANNER 4
    /// and SMART_BANNER 5.
    /// </summary>
    LARGE_BANNER,
    RECTANGLE_BANNER,
    [Obsolete]
    TABLET_BANNER,
    SMART_BANNER
}
