// Stand-in for the SOLIDWORKS add-in interface (swpublished): the host creates the add-in class and calls these.
namespace SolidWorks.Interop.swpublished
{
    public interface ISwAddin
    {
        bool ConnectToSW(object ThisSW, int Cookie);

        bool DisconnectFromSW();
    }
}
