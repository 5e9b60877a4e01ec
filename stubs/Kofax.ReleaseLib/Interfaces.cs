// Stand-in for the Kofax Capture host's release interop (Kofax.ReleaseLib), which can't be had here:
// the interfaces that the connector uses.
namespace Kofax.ReleaseLib {
    public interface ICustomProperties {
    }

    /// <summary>
    /// Gives back what was written under a name; a name never written throws.
    /// </summary>
    public interface ICustomProperties2 : ICustomProperties {
        string this[string name] { get; set; }
    }

    public interface IIndexField {
        string Name { get; }
        int FieldID { get; }
        KfxIndexFieldType Type { get; }
    }

    public interface IReleaseSetupData {
    }

    public interface IReleaseData {
        string Password { get; }
    }

    /// <summary>
    /// The value of one link for the document being released.
    /// </summary>
    public interface Value {
        string Destination { get; }
        string Value { get; }
    }
}
