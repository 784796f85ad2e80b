/*
 * Holds a fixed version text for the clocks library, read statically.
 */
namespace FENLALIO {
    public class LibraryClocksVersion {
        public LibraryClocksVersion() { }
        public static string theVersion = "LibraryClocks.dll Version 1.0";
    }
}
