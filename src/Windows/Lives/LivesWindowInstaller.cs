/*
 * Installs the Lives window and binds its section factory into the window's subcontainer through
 * the Lives SectionsInstaller.
 */
using Windows.Lives.Sections;
using Zenject;

namespace Windows.Lives
{
    public class LivesWindowInstaller : WindowInstaller<LivesWindowInstaller> 
    {
        protected override WindowId WindowId
        {
            get { return Windows.WindowId.Lives; }
        }

        protected override void BindSubContainer(DiContainer subContainer)
        {
            base.BindSubContainer(subContainer);

            SectionsInstaller.Install(subContainer);
        }
    }
}
