/*
 * Declares an IDispatch COM interface for a release script: a DocumentData property plus open,
 * release and close methods, each returning a KfxReturnValue.
 */
using System.Runtime.InteropServices;
using Kofax.ReleaseLib;

namespace GALRANIA.Common.Kofax {
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IKfxReleaseScript {
        ReleaseData DocumentData { get; set; }
        KfxReturnValue OpenScript();
        KfxReturnValue ReleaseDoc();
        KfxReturnValue CloseScript();
    }
}
