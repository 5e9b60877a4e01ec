/*
 * Declares an IDispatch COM interface for a release setup script: a SetupData property, open, UI
 * and close methods, and an action-event callback that takes its id and two strings by reference.
 */
using System.Runtime.InteropServices;
using Kofax.ReleaseLib;

namespace GALRANIA.Common.Kofax {
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IKfxReleaseSetupScript {
        ReleaseSetupData SetupData { get; set; }
        KfxReturnValue OpenScript();
        KfxReturnValue RunUI();
        KfxReturnValue CloseScript();
        KfxReturnValue ActionEvent(ref KfxActionValue intActionId, ref string strData1, ref string strData2);
    }
}
