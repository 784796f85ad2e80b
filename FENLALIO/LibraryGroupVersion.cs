/*
 * Holds the fixed version text reported for this library.
 */
using System;

namespace FENLALIO
{
    public class LibraryGroupVersion
    {
        public static String theVersion = "LibraryGroup.dll Version 1.0";
    }
}
