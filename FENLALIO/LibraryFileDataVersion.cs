/*
 * Holds a fixed version label string for the library.
 */
namespace FENLALIO
{
    public class LibraryFileDataVersion
    {
        public static string theVersion = "LibraryFileData.dll Version 1.0";
    }
}
