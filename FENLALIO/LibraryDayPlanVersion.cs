/*
 * Exposes a fixed library version string through a static field.
 */
namespace FENLALIO
{
    using System;

    public class LibraryDayPlanVersion
    {
        static public string theVersion = "LibraryDayPlan.dll Version 1.0";
    }
}
