/*
 * Declares two calls that switch the display between landscape and portrait.
 */
namespace CYVOVAN.Mobile.ePOD.Interfaces
{
    public interface IOrientation
    {
        void SetLandscape();

        void SetPortrait();
    }
}
