namespace GALRANIA.Common {
    /// <summary>
    /// Names an export connector: Id is its key (settings prefix, licence, temporary folder), Label
    /// the name shown to the user.
    /// </summary>
    class ExporterInfo {
        internal readonly string Id;
        internal readonly string Label;

        internal ExporterInfo(string id, string label) {
            Id = id;
            Label = label;
        }
    }
}
