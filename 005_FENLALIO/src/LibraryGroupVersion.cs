using System.Windows.Forms;
using LibraryClocks;

namespace FENLALIO
{
}
