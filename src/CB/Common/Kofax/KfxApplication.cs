/*
 * Lists the host applications a release can run under; each name starts with a different letter.
 */
namespace GALRANIA.Common.Kofax {
    enum KfxApplication {
        Capture, OldCapture, Express, TotalAgility
    }
}
