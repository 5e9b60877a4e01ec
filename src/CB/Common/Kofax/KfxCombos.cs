/*
 * Holds small display items for image file formats and index fields. Each item keeps the values
 * later code needs and overrides ToString to return the name, which is what list controls such as
 * a ComboBox display.
 */
using System;

namespace GALRANIA.Common.Kofax {
    class KfxImageFileFormat {
        internal readonly string Name;
        internal readonly int ImageFormat;

        internal KfxImageFileFormat(string name, int imageFormat) {
            Name = name;
            ImageFormat = imageFormat;
        }

        public override string ToString() {
            return Name;
        }
    }

    class KfxIndexField {
        internal readonly string Name;
        internal readonly string Id; // may be name!
        internal readonly global::Kofax.ReleaseLib.KfxIndexFieldType FieldType;

        internal KfxIndexField(global::Kofax.ReleaseLib.IIndexField indexField, bool idIsName) {
            Name = indexField.Name;
            // With idIsName the Id is the field name; otherwise it is the FieldID as a decimal
            // string, so FieldID 7 gives "7".
            Id = idIsName ? indexField.Name : indexField.FieldID.ToString();
            FieldType = indexField.Type;
        }

        public override string ToString() {
            return Name;
        }
    }
}
