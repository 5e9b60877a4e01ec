// Stand-in for the Kofax Capture host's release interop (Kofax.ReleaseLib), which can't be had here:
// the enumerations, with the members that the connector names.
namespace Kofax.ReleaseLib {
    public enum KfxReturnValue {
        KFX_OK, KFX_ERROR, KFX_FALSE, KFX_REL_SUCCESS, KFX_REL_UNSUPPORTED
    }

    public enum KfxInfoReturnValue {
        KFX_MSG_ERROR
    }

    public enum KfxActionValue {
        KFX_REL_START, KFX_REL_END, KFX_REL_BATCHFIELD_INSERT, KFX_REL_BATCHFIELD_DELETE, KFX_REL_RELEASESETUP_DELETE,
        KFX_REL_BATCHCLASS_RENAME, KFX_REL_BATCHFIELD_RENAME, KFX_REL_INDEXFIELD_INSERT, KFX_REL_INDEXFIELD_DELETE,
        KFX_REL_IMPORT, KFX_REL_UPGRADE, KFX_REL_PUBLISH_CHECK, KFX_REL_DOCCLASS_RENAME
    }

    public enum KfxLinkSourceType {
        KFX_REL_INDEXFIELD
    }

    public enum KfxIndexFieldType {
        KFX_REL_VARCHAR, KFX_REL_INTEGER
    }
}
