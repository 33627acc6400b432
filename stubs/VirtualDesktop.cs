// Stand-in for the VirtualDesktop package (namespace WindowsDesktop), which no registry here serves: Windows
// shell's virtual desktops have nothing to do here.
namespace WindowsDesktop
{
    public class VirtualDesktop
    {
    }

    public class VirtualDesktopProvider
    {
        public static VirtualDesktopProvider Default { get; } = new VirtualDesktopProvider();

        public void Initialize()
        {
        }
    }
}
