/*
 * Installs the Gpg window with the base WindowInstaller behaviour and supplies only its WindowId.
 */
using Zenject;

namespace Windows.Gpg
{
    public class GpgWindowInstaller : WindowInstaller<GpgWindowInstaller> 
    {
        protected override WindowId WindowId
        {
            get { return Windows.WindowId.Gpg; }
        }
    }
}
